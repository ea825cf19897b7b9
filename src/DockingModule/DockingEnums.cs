/*
 * Request IDs, response IDs and response payload kinds (string or texture) for the docking module.
 */
namespace DockingModule
{
    public enum enumRequestID
    {
        RequestID_None,
        RequestID_GetData,
        RequestID_Login,
        RequestID_Charge,
        RequestID_Log,
        RequestID_PostData,
        RequestID_CheckPic,
        RequestID_Share,
        /// <summary>
        /// Follows the last real request, so its value of 8 equals the count of entries before it,
        /// None included.
        /// </summary>
        RequestID_MAX,
    }

    public enum enumResponseID
    {
        ResponseID_Ready,
        ResponseID_Request,
    }

    public enum enumResponseType
    {
        ResponseType_String,
        ResponseType_Texture,
    }
}
