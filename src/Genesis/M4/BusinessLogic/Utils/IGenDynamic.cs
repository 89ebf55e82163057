namespace Genesis.M4.BusinessLogic.Utils
{
	/// <summary>
	/// A type that fills itself from a GenDynamicObject node (see GenDynamicObject.ToType).
	/// </summary>
	public interface IGenDynamic
	{
		void FromDynamicObject(GenDynamicObject obj);
	}
}
