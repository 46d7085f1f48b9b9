/// <summary>
/// Holds shared numeric limits for packet and buffer sizes, network timeouts and heartbeat
/// intervals. The fields are mutable statics, and MAX_PACKAGE_SIZE is computed once at type
/// initialization (10 × 8192 = 81920), so later changes to DEFAULT_PACKAGE_SIZE do not update it.
/// </summary>
public class Constants
{
    public static int STMINPKLENSIZE = 4;
    public static int STMINHEADERSIZE = 16;
    public static int CMD_HEAD_LEN = 24;
    public static int COMMAND_INCREMENT = 256;
    public static int DEFAULT_COMMAND_SIZE = 512;
    public static int DEFAULT_PACKAGE_SIZE = 8192;// 8kb
    public static int MAX_PACKAGE_SIZE = 10 * DEFAULT_PACKAGE_SIZE;// 80kb
    public static int PACKAGE_INCREMENT = 512;
    public static int STMAXREADBUFSIZE = 81920;//80kb
    public static int STMAXWRITEBUFSIZE = 16384;//16kb
    public static int MAX_NUMBER_SIZE = 6;

    public static float NETCONNECT_TIMEOUT = 90.0f;
    public static float NETWITHOUT_TIMEOUT = -1.0f;
    public static long NETCPPCONNECT_TIMEOUT = 10;

    public static float SECNETCENTERCMDLOOPINTERVAL = 0.25f;			// 250ms

    /// 心跳时间间隔

    public static long STHEARTBEATINTERVAL = 450;
    public static long STMAXHEARTBEATINTERVAL = 30;
}
