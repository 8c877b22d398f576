/*
 * Shows an error popup when a foreground synchronous command fails or carries an error code. If
 * the result has an error field, the server's error code is recorded first. The middleware
 * callback completes only after the popup closes, while other commands continue at once.
 */
using UnityEngine;
using System.Collections;
using Vellatix.Server;
using System;
using Vellatix.Json;

namespace Vellatix.Dirt.Server {

public class MiddlewareCheckErrorMessage : ServerMiddleware
{
    public const int UnknownServerErrorCode = 256;

    public GUIPopupInfo popupInfo;

    public override void PostProcess(ServerCommand command, Action<bool> callback)
    {
        var info = command.GetServerCommandInfo();
        // A command without a command entry never shows the popup.
        var showError = info != null && info.sync && !info.background && (!command.GetResultFlag() || command.HasErrorCode());
        if (showError)
        {
            if (command.result != null && command.result.ContainsKey("error"))
            {
                // A result with an error field but no errorCode falls back to 256.
                var errorCode = command.result.GetInt32("errorCode", UnknownServerErrorCode);
                Debug.Log("Server error code: " + errorCode);
                command.SetErrorCode(errorCode);
            }
            else
            {
                Debug.Log("Client error code: " + command.GetErrorCode());
            }
            StartCoroutine(C_ShowPopup(command, callback));
        }
        else
        {
            callback.SafeInvoke(true);
        }
    }

    private IEnumerator C_ShowPopup(ServerCommand command, Action<bool> callback)
    {
        yield return GUIPopups.instance.Show(popupInfo, ShowOptions.ForceImmediate, command);
        // Waits frame by frame while the popup stays shown, so the command pipeline pauses until
        // it closes.
        while (GUIPopups.instance.IsShowed(popupInfo))
        {
            yield return 0;
        }
        callback.SafeInvoke(true);
    }
}

}
