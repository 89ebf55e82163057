namespace Genesis.M4.BusinessLogic.Artifacts
{
	/// <summary>
	/// Marks a behaviour that a plugin runs outside the game, read through ExternalBehaviourConverter.
	/// </summary>
	public interface IExternalBehaviour
	{
	}
}
