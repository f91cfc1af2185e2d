/// <summary>
/// Palette colours in the order of the colour buttons, then the eraser's magic colour.
/// </summary>
public enum BrushColor
{
	kColor_Pink,
	kColor_SkyBlue,
	kColor_Yellow,
	kColor_White,
	kColor_Purple,
	kColor_Blue,
	kColor_GreenBlue,
	kColor_GrayBlue,
	kColor_Orange,
	kColor_Green,
	kColor_Brown,
	kColor_Irish,
	kColor_Magic
}
