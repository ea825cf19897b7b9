/*
 * Message kinds for the UDB protocol, numbered 0 to 12; the enum is internal.
 */
namespace UDB {
    enum NetProto
    {
        Test,
        Report,
        ListClient,
        Connect,
        GetChildren,
        SetActive,
        GetComponents,
        SetComponentField,
        PushLog,
        Screenshot,
        Script,
        BinFile,
        OpenPath
    }
}
