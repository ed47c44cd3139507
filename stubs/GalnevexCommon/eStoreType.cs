// Stands in for the maker's shared library GalnevexCommon: the store type Server.StoreType answers.
namespace GalnevexCommon
{
	public enum eStoreType
	{
		Main,
	}
}
