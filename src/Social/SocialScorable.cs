namespace Vellatix.Social
{
    public partial class SocialScorable : SocialComponent
    {
    }
}
