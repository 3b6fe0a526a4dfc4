/*
 * Declares column-index enums and result codes shared across the program. The column enums are
 * cast to int to index DataRow or grid columns by position, so each member's order must follow the
 * column order of its table; BootpServer reads client rows this way. The result enums give the
 * outcomes of updating, inserting and deleting a client.
 */
using System;
using System.Windows.Forms;

namespace ZalviRel
{
    /// <summary>
    /// Position order of the client table columns; BootpServer casts these to read MAC-matched
    /// rows, so inserting a member shifts every later index.
    /// </summary>
    public enum ClientColumnOrder
    {
        ClientMac = 0,
        ClientName,
        ClientIp,
        Subnet,
        Gateway,
        TftpServerIp,
        BootFile,
        IniFile,
        FlashBurn,
        IsActive,
        ClientNewMac
    }

    public enum PreferenceColumnOrder
    {
        DirectoryPath = 0,
        BootpFileMask,
        IniFileMask,
        Timeout,
        MaxRetransmissions,
        NetworkInterface,
        DefaultSubnetMask,
        DefaultGateway,
        DefaultTftpServerIp,
        FromResetVersion,
        ToResetVersion,
        Directory1,
        Directory2,
        Directory3,
        Directory4,
        Directory5
    }

    public enum DataTableColumnOrder
    {
        Id = 0,
        Client,
        Date,
        Time,
        Status,
        NewIpOrFile,
        ClientName,
        Progress
    }

    public enum GridViewColumnOrder
    {
        Client = 0,
        Date,
        Time,
        Status,
        NewIpOrFile,
        ClientName,
        Progress
    }

    public enum UpdateClientResult
    {
        ActiveClientIpAlreadyExist = 0,
        CannotSaveToFileError,
        UpdateComplited
    }

    public enum InsertNewClientResult
    {
        MacAlreadyExist = 0,
        ActiveIpAlreadyExist,
        CannotSaveToFileError,
        InsertComplited
    }

    public enum DeleteClientResult
    {
        CannotSaveToFileError = 0,
        SuccessfullyDeleted
    }
}
