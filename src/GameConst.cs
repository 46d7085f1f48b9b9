/*
 * Gathers build switches, enums for charging, login, server list and login server, storage key
 * names, file and bundle names, update and user-center URL templates, platform names and editor
 * paths. Almost everything is const, so C# copies the values into every caller at compile time,
 * and a change needs those callers rebuilt. FrameworkRoot is the one runtime value: a property
 * computed on each access.
 */
using UnityEngine;

public class GameConst
{
    /// <summary>
    /// Lua编译Bundle模式
    /// </summary>
    public const bool LuaBundleMode = true;

    /// <summary>
    /// The members count up from their first value: 20 to 22 here, 10000 to 10003 for LoginType, 10
    /// to 11 for ServerListUrl, 30 to 31 for LoginFlow and 40 to 42 for LoginSever, so no two enums
    /// share a number.
    /// </summary>
    public enum ChargeState
    {
        State_Closed = 20,
        State_Platform = State_Closed + 1,
        State_Direct = State_Closed + 2,
    }

    public enum LoginType
    {
        LoginType_UDID = 10000,
        LoginType_Platform = LoginType_UDID + 1,
        LoginType_Facebook = LoginType_UDID + 2,
        LoginType_Google = LoginType_UDID + 3,
    }


    public enum ServerListUrl
    {
        Server_Editor = 10,
        Server_Outter = Server_Editor + 1,
    }

    public enum LoginFlow
    {
        Login_Custom = 30,
        Login_Platform = Login_Custom + 1,
    };

    public enum LoginSever
    {
        LoginSever_Test = 40,
        LoginSever_Pre = LoginSever_Test + 1,
        LoginSever_Publish = LoginSever_Test + 2
    };

    /// <summary>
    /// 更新模式-默认远程
    /// </summary>
    public const bool UpdateMode = true;

    /// <summary>
    /// 资源加密
    /// </summary>
    public const bool usingEncrypt = true;

    /// <summary>
    /// 登录模式判断
    /// </summary>
    public const string LoginTypeStr = "LoginType";
    /// <summary>
    /// Each of these keys equals its own identifier.
    /// </summary>
    public const string ThirdSDKID = "ThirdSDKID";
    public const string DefaultLanguage = "DefaultLanguage";
    public const string IPConvertKey = "IPConvertKey";
    public const string LocalResVer = "LocalResVer";
    public const string ConfigSetting = "ConfigSetting";

    /// <summary>
    /// 用于控制编译选项
    /// </summary>
    public const string MarcoCustom = "CUSTOM";//定制服
    /// <summary>
    /// Compile-option names: custom build, common release build and internal test build.
    /// </summary>
    public const string MarcoRelease = "PUBLISH_COMMON";//通用包
    public const string MarcoDebug = "INTERNAL_TEST";//通用内测包
    /// <summary>
    /// These consts pick the server list, charge state and login flow that the build uses.
    /// </summary>
    public const ServerListUrl sUrl = ServerListUrl.Server_Editor;
    public const ChargeState cState = ChargeState.State_Platform;
    public const LoginFlow lFlow = LoginFlow.Login_Platform;

    public static string FrameworkRoot
    {
        get
        {
            // Built from Application.dataPath on each read, so it is not a compile-time constant.
            return Application.dataPath + "/modernwar";
        }
    }

    public const LoginSever lServer = LoginSever.LoginSever_Publish;
    public const bool SkipGuide = false;

    public const bool DebugMode = false;                       //调试模式-用于内部测试
    public const bool HotFix = true;                           //修复模式-用于CS热修复

    /// <summary>
    /// Game frame rate, and the cap on download attempts.
    /// </summary>
    public const int GameFrameRate = 30;                        //游戏帧频
    public const int MaxTryDownloadCount = 5;                   //最大下载尝试次数
    public const string DES_KEY = "CHANGEME";                   //和后台服务器商定进的加密方式
    public const string AppName = "modernwar";                   //APP名字
    public const string LuaTempDir = "Lua/";                    //临时目录
    /// <summary>
    /// Concatenated at compile time from AppName, giving "modernwar_".
    /// </summary>
    public const string AppPrefix = AppName + "_";              //应用程序前缀
    public const string SceneExt = ".unity3d";                  //场景bundle后缀
    public const string BytesExt = ".bytes";                    //二进制之后后缀
    public const string ASSET_BUNDLE_SUFFIX = ".assetbundle";   //AB包后缀
    public const string AssetDir = "StreamingAssets";           //素材目录
    public const string AssetTOBundles = "filestoab.txt";       //图片二进制资源
    public const string AllAssetBundles = "files.txt";          //ab资源列表
    public const string TextureToAltas = "texturesAltas.txt";   //图集资源
    public const string TextureToAltasJson = "texturesAltas.json";   //图集资源

    public const string LUA_AB_PATH = "LuaAB";                  //lua资源打包路径
    public const string SHADER_AB_PATH = "ShaderAB";            //shader资源打包路径

    public const string FORCE_UPDATE = "FORCE_UPDATE";          //强制更新

    /// <summary>
    /// 下载地址
    /// </summary>
    public const string UpdateUrl = "http://203.0.113.10:19999/TiTanGenesis_pre/";
    /// <summary>
    /// 当前客户端版本
    /// </summary>
    public const string UpdVersion = "1.0.0";
    /// <summary>
    /// Written out in full rather than built from UpdateUrl, so changing one leaves the other
    /// unchanged.
    /// </summary>
    public const string UpdVersionUrl = "http://203.0.113.10:19999/TiTanGenesis_pre/version.txt";

    /// <summary>
    /// 当前本地版本,因为更新条件更加细致，可能比APP的版本号高。使用本地存储
    /// </summary>
    public const string UPD_VERSION_KEY = "UpdateVersionKey";

    /// <summary>
    /// helpshift 客户端数据
    /// </summary>
    public const string HS_Domain = "support.example";//helpshift
    public const string HS_API_KEY = "<HELPSHIFT_API_KEY>"; //helpshift
    public const string HS_APP_ID = "<HELPSHIFT_APP_ID>"; //helpshift
    /// <summary>
    /// check update 客户端数据
    /// </summary>
    public const string CheckUpdateURL = "http://dl.example/version2/android.txt";//热更新地址
    public const string CheckUpdateURLDev = "http://dl.example/versionTest/android.txt";//测试更新地址
    /// <summary>
    ///  下载地址
    /// </summary>
    public const string UrlInner = "http://192.168.1.100/es/android_down";//内网

    /// <summary>
    /// Takes one format argument, {0}, which is appended to the path.
    /// </summary>
    public const string UrlOuter = "http://dl.example/android{0}";//外网域名
    /// <summary>
    /// 带号功能客户端数据
    /// </summary>
    public const string GARBEDOR_USER_CENTER_GET_URL = "http://{3}/GetGarbedorUserID_DW.php?platformid={0}&adid={1}&plattype={2}";    // 获取根号
    public const string GARBEDOR_USER_CENTER_BIND_URL = "http://{3}/BindGarbedorUserID_DW.php?platformid={0}&ileadid={1}&plattype={2}";
    public const string Adjust_AppToken = "<ADJUST_APP_TOKEN>";
    public const string GCM_SENDER = "<GCM_SENDER_ID>";
    /// <summary>
    /// Only the Pre host carries an explicit port.
    /// </summary>
    public const string UserCenter_Dev = "203.0.113.20";
    public const string UserCenter_Pre = "203.0.113.30:18080";
    public const string UserCenter_Release = "usercenter.example";

    public const int ClientResVer = 1;                                   //客户端资源版本

    /// <summary>
    /// Lowercase platform identifiers.
    /// </summary>
    public const string PLATFORM_WIN32 = "win32";
    public const string PLATFORM_IOS = "ios";
    public const string PLATFORM_MAC = "mac";
    public const string PLATFORM_ANDROID = "android";

    /// <summary>
    /// EditorResPath equals the default searchPath of FileUtils.GetFullPathForFilename.
    /// </summary>
    public const string EditorResPath = "Assets/AbRes/";
    public const string EditorUiResPathChengdu = "Assets/AbRes/Chengdu/Prefabs/UI/";
    public const string EditorUiResPathFuzhou = "Assets/Prefabs/UI/";

    /// <summary>
    /// Layer 5 is Unity's built-in UI layer.
    /// </summary>
    public const int LAYER_ID_UI = 5;

}
