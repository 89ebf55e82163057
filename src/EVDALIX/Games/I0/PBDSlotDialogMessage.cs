/*
 * Closes the dialog at once after marking its transition done and stopping its coroutines.
 */
namespace EVDALIX.Games.I0
{
	public class PBDSlotDialogMessage : SlotDialogMessage
	{

		public void CloseMessage(){
			bIsTransitionOk = true;
			StopAllCoroutines ();
			CloseDialogMessage ();
		}
	}
}
