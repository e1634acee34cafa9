// Replacement of the NGUI UI kit: the AnimationOrTween settings a UIPlayTween carries (the way it plays, what it
// does with a hidden target and when it hides it again).
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay,
	}

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
	}
}
