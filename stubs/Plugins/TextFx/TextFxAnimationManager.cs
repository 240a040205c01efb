// Stand-in for the TextFx asset's TextFxAnimationManager: plays and resets the letter animation of a TextFx text. No letters are drawn, so there is nothing to move.
namespace TextFx
{
	public class TextFxAnimationManager
	{
		public void PlayAnimation(float delayOffset, int animationIndex)
		{
		}

		public void ResetAnimation()
		{
		}
	}
}
