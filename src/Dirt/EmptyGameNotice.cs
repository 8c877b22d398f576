/*
 * A game notice that always reports zero, so HasNotices is false.
 */
namespace Vellatix.Dirt {
public class EmptyGameNotice : GameNotice
{
    public override int GetNoticesCount()
    {
        return 0;
    }
}

}
