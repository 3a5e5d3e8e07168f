/// <summary>
/// Page, login and data load/save result enums. P_NULL and NONE are the zero defaults.
/// </summary>
public enum PAGE
{
    P_NULL,
    P_MAINTITLE,
    P_LOBBY,
    P_INFINITE,
    P_VS,
    P_GARAGE,
    P_OPTION,
    P_CREDIT,
}

public enum LOGINTYPE
{
    ONLY_LOGIN,
    LOGIN_ACHIEVEMENT,
    LOGIN_LANK,
}

public enum DATALOAD_PROCESS_RESULT
{
    NONE,
    SUCCESS,
    FAIL,
}

public enum DATASAVE_PROCESS_RESULT
{
    NONE,
}
