// Stand-in for the Unibill plug-in's UnibillState (namespace Unibill, which PurchaseManager imports): how the biller started.
namespace Unibill
{
	public enum UnibillState
	{
		SUCCESS,
		SUCCESS_WITH_ERRORS
	}
}
