using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// The countdown label over the player (PowerUpTimer): the camo of a continue counts down on it.
	/// </summary>
	public static class Timer
	{
		public static PowerUpTimer Build(Transform canvas, Transform player)
		{
			GameObject go = GameContent.Build.UiNode("Power Up Timer", canvas);
			UIFollowGameObject follow = GameContent.Build.Add<UIFollowGameObject>(go, f =>
			{
				f.PanelRect = (RectTransform)canvas;
				f.TransformToFollow = player;
			});
			return GameContent.Build.Add<PowerUpTimer>(go, t => t.m_FollowGOScript = follow);
		}
	}
}
