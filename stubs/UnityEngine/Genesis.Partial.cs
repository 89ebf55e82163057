// Stand-in for the Unity engine: members the Genesis framework and the I0 games call that the core
// stand-in files leave out.
namespace UnityEngine
{
	public partial class Animator
	{
		/// <summary>The old Animator.Stop: playback halts where it is (StartPlayback or Play resumes it).</summary>
		public void Stop()
		{
			this.StopPlayback();
		}
	}
}
