// Stands in for LeanTween's LeanTweenType enum: the ease kinds, in LeanTween's member order, so each keeps LeanTween's number.
public enum LeanTweenType
{
	notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
	easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
	easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
	easeInCirc, easeOutCirc, easeInOutCirc, easeInBounce, easeOutBounce, easeInOutBounce,
	easeInBack, easeOutBack, easeInOutBack
}
