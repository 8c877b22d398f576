/*
 * Takes login result data as a string-keyed dictionary.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public interface ILoginResultLoader
	{
		void LoadLoginResult (IDictionary<string, object> data);
	}
}
