/// <summary>
/// Sample behaviour that adds nothing beyond SampleBase itself.
/// </summary>
public class ToolboxDragSample : SampleBase { }
