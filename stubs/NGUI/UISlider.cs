// Stand-in for NGUI's UISlider: a progress bar.
public class UISlider : UIProgressBar
{
}
