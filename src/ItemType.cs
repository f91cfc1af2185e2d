/// <summary>
/// Painting tools; kItem_NumItems counts them and marks no tool.
/// </summary>
public enum ItemType
{
	kItem_Brush,
	kItem_Fill,
	kItem_NumItems
}
