/*
 * Collects the string key names for parameters exchanged with an SDK, covering callback and return
 * addresses, app details, product and order identifiers, key fields, and channel and app
 * identifiers. They are static fields rather than constants, so callers read them through the
 * class name without an instance.
 */
using UnityEngine;

public class SDKUnityProtocolKeys {

	/*通用参数*/
	public static string NOTIFY_URL = "notify_url"; // 服务器回调地址
	public static string BACK_URL = "back_url"; // 游戏结果返回地址,支付完成自动跳转到改地址
	public static string APP_NAME = "app_name"; // App名称
	public static string ATTACH_INFO = "attach_info"; // App透传信息
	
    public static string PRODUCT_ID = "product_id"; // 商品ID
	public static string CP_ORDER_ID = "cp_order_id"; // 游戏订单号
	
	public static string PRI_KEY = "private_key"; //交易秘钥，我方提供给联运上的密钥（透传参数）
	public static string PUB_KEY = "public_key"; //验签秘钥，联运上提供给我方做验签的秘钥（透传参数）
	public static string CHANNEL_ID = "channel_id"; //渠道ID，运营SDK登入会直接返回给iDs（透传参数）
	public static string APP_ID = "app_id";//应用唯一ID（透传参数）
}
