/*
 * Extension methods on the legacy Animation component: restart one clip after stopping every clip,
 * and name the first state found playing, or return an empty string.
 */
using UnityEngine; 

public static class ExtensionAnimation 
{
	public static bool PlayHead(this Animation anim, string anim_name)
	{
		anim.Stop();
		return anim.Play(anim_name);
	}

	public static string GetCurrentPlayingAnimationClip(this Animation animation)
	{
		foreach(AnimationState state in animation)
		{
			if( animation.IsPlaying(state.name) )
			{
				return state.name;
			}
		}
		return string.Empty;
	}	
}
