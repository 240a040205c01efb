// Stand-in for the TextFx asset's TextFxNative component: keeps its text and hands out its animation manager. Nothing is drawn.
using UnityEngine;

namespace TextFx
{
	public class TextFxNative : MonoBehaviour
	{
		string m_text = "";
		TextFxAnimationManager m_animationManager;

		public string Text
		{
			get { return m_text; }
			set { m_text = value ?? ""; }
		}

		public TextFxAnimationManager AnimationManager
		{
			get
			{
				if (m_animationManager == null)
					m_animationManager = new TextFxAnimationManager();
				return m_animationManager;
			}
		}
	}
}
