/*
 * Extension helpers that compare an IRidePlayer's playerType with each RidePlayerType value, and
 * that read its ride id from its state data.
 */
namespace Vellatix.Dirt {
public static class RidePlayerUtils {
    public static bool IsOtherPlayer(this IRidePlayer player) {
        return player.playerType == RidePlayerType.OtherPlayer;
    }

    public static bool IsLocalPlayer(this IRidePlayer player) {
        return player.playerType == RidePlayerType.LocalPlayer;
    }

    public static bool IsBot(this IRidePlayer player) {
        return player.playerType == RidePlayerType.Bot;
    }

    public static bool IsGhost(this IRidePlayer player) {
        return player.playerType == RidePlayerType.Ghost;
    }

    /// <summary>
    /// Reads stateData directly, so the player must have state data.
    /// </summary>
    public static int GetPlayerRideId(this IRidePlayer player) {
        return player.stateData.playerRideId;
    }
}
}
