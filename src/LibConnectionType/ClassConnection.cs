namespace LibConnectionType
{
    /// <summary>
    /// How the PC reaches the converter: the USB cable (default phonebook), or a custom or IP
    /// connection whose phonebook file is given.
    /// </summary>
    public class ClassConnection
    {
        public enum enumTipoConn
        {
            USB,
            Custom,
            Ip
        }

        public enumTipoConn TipoCon { get; set; } = enumTipoConn.USB;

        public string PhoneBookFile { get; set; } = "";

        public ClassConnection()
        {
        }
    }
}
