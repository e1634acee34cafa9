// Replacement of the NGUI UI kit: UIScrollBar, a progress bar that shows a scroll view's position.
public class UIScrollBar : UIProgressBar
{
}
