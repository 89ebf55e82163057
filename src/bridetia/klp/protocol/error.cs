using System.Collections.Generic;

namespace bridetia.klp.protocol.error
{
	// Answer results. Field ids and enum numbers are chosen here (the IDL is not in the tree).
	public enum ErrorCode
	{
		kSuccess = 0,
		kInternal = 1,
		kIncorrectServer = 2,
		kContentsError = 3,
	}

	public class Error : ThriftStruct
	{
		[Field(1)] public ErrorCode Error_code { get { return this.Get<ErrorCode>(); } set { this.Set(value); } }
		[Field(2)] public string Error_string { get { return this.Get<string>(); } set { this.Set(value); } }
	}
}
