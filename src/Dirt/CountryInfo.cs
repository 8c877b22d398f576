/*
 * A country, named by its code (e.g. "DE"). "XX" is the item for an unknown country.
 */
namespace Vellatix.Dirt
{
	public class CountryInfo : DBItem
	{
	}
}
