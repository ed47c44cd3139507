// Stand-in for NGUI's UIScrollBar: a slider.
public class UIScrollBar : UISlider
{
}
