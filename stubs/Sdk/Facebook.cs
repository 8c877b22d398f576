// Stand-in for the Facebook SDK (Facebook.Unity): src names only the namespace (a using in BikeDisassembleMenu)
// and calls nothing from it; FB is here so the namespace exists. No login is made.
namespace Facebook.Unity
{
	public static class FB
	{
	}
}
