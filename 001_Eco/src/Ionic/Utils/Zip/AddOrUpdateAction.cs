/*
 * Internal two-value enum choosing between adding only and adding or updating.
 */
namespace Eco.Ionic.Utils.Zip
{
	internal enum AddOrUpdateAction
	{
        AddOnly,
        AddOrUpdate
	}
}
