/*
 * Groups app modules; a root package claims the global AppModules instance.
 */
namespace Vellatix
{
    public class AppPackageInfo : DBItem
    {
        public bool isRoot;
    }
}
