using System;

namespace Genesis.M4.BusinessLogic
{
	/// <summary>
	/// Data the server signs: SignableData is what is signed, the signature is kept with Set/GetSignedData.
	/// </summary>
	public interface ISignable
	{
		String SignableData();

		void SetSignedData(String signed);

		String GetSignedData();
	}
}
