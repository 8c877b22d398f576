/*
 * Database item type for clan logos, referenced by ClanData and picked at random by ClanCreator.
 */
namespace Vellatix.Dirt {
	[DBItemMetaClass][DBTextureInfo]
	public class ClanLogoInfo: DBItem {
	}
}
