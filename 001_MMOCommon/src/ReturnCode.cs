/*
 * Int result codes: Ok 0 and Fatal 1, with the remaining codes grouped explicitly in the ranges 51
 * to 57 and 101 to 104.
 */
namespace MMO.Common
{
	public enum ReturnCode : int
	{
		Ok = 0,
		Fatal = 1,
		ParameterOutOfRange = 51,
		OperationNotSupported = 52,
		InvalidOperationParameter = 53,
		InvalidOperation = 54,
		ItemAccessDenied = 55,
		InterestAreaNotFound = 56,
		InterestAreaAlreadyExists = 57,
		WorldAlreadyExists = 101,
		WorldNotFound = 102,
		ItemAlreadyExists = 103,
		ItemNotFound = 104,
	}
}
