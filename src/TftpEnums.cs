namespace ZalviRel
{
    //////////////////////////////////////////////////
    //      Public enums:
    //////////////////////////////////////////////////
    public enum TftpClientStatus
    {
        // Tftp client status:
        Aborded = 0,
        Waiting,            // Waiting for client
        Loading,            // Loading file to client
        FileNotFound,       // File not found on this machine
        RetransmissionsFailed,
        Error,
        SocketError,
        Finished
    }

    public enum TftpOpcodes
    {
        TFTP_RRQ = 1,
        TFTP_WRQ,
        TFTP_DATA,
        TFTP_ACK,
        TFTP_ERROR,
        TFTP_OACK,
        TFTP_BAD_PACKET
    }
}
