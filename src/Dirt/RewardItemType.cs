/*
 * Database item used only as a reward category; it has no fields of its own.
 */
using Vellatix.Json;

namespace Vellatix.Dirt {
[DBItemMetaClass]
public class RewardItemType : DBItem {
	
}
}
