// 구글 플레이 게임 서비스 업적 아이디 (콘솔에서 받은 아이디로 바꿔야 함)
public static class GPGSIds
{
    /// <summary>
    /// Read by UserDataManager.RenewalUserAchievement: the six collector IDs go with
    /// ACHIEVEMENT.COLLECTOR_1–6 and the UserInfo achi_08 flags.
    /// </summary>
    public const string achievement_collector_lv1 = "ACHIEVEMENT_COLLECTOR_LV1_ID";
    public const string achievement_collector_lv2 = "ACHIEVEMENT_COLLECTOR_LV2_ID";
    public const string achievement_collector_lv3 = "ACHIEVEMENT_COLLECTOR_LV3_ID";
    public const string achievement_collector_lv4 = "ACHIEVEMENT_COLLECTOR_LV4_ID";
    public const string achievement_collector_lv5 = "ACHIEVEMENT_COLLECTOR_LV5_ID";
    public const string achievement_collector_lv6 = "ACHIEVEMENT_COLLECTOR_LV6_ID";
    /// <summary>
    /// The runrun IDs go with ACHIEVEMENT.RUNRUN_1–5 and the achi_06 flags.
    /// </summary>
    public const string achievement_runrun_lv1 = "ACHIEVEMENT_RUNRUN_LV1_ID";
    public const string achievement_runrun_lv2 = "ACHIEVEMENT_RUNRUN_LV2_ID";
    public const string achievement_runrun_lv3 = "ACHIEVEMENT_RUNRUN_LV3_ID";
    public const string achievement_runrun_lv4 = "ACHIEVEMENT_RUNRUN_LV4_ID";
    public const string achievement_runrun_lv5 = "ACHIEVEMENT_RUNRUN_LV5_ID";
    /// <summary>
    /// The combo master IDs go with COMBO_MASTER_1–5 and the achi_07 flags.
    /// </summary>
    public const string achievement_combo_master_lv1 = "ACHIEVEMENT_COMBO_MASTER_LV1_ID";
    public const string achievement_combo_master_lv2 = "ACHIEVEMENT_COMBO_MASTER_LV2_ID";
    public const string achievement_combo_master_lv3 = "ACHIEVEMENT_COMBO_MASTER_LV3_ID";
    public const string achievement_combo_master_lv4 = "ACHIEVEMENT_COMBO_MASTER_LV4_ID";
    public const string achievement_combo_master_lv5 = "ACHIEVEMENT_COMBO_MASTER_LV5_ID";
    /// <summary>
    /// The oil IDs are sent for ACHIEVEMENT.THE_MORE_1–6, alongside the achi_04 flags, even though
    /// the enum uses a different name.
    /// </summary>
    public const string achievement_oil_lv1 = "ACHIEVEMENT_OIL_LV1_ID";
    public const string achievement_oil_lv2 = "ACHIEVEMENT_OIL_LV2_ID";
    public const string achievement_oil_lv3 = "ACHIEVEMENT_OIL_LV3_ID";
    public const string achievement_oil_lv4 = "ACHIEVEMENT_OIL_LV4_ID";
    public const string achievement_oil_lv5 = "ACHIEVEMENT_OIL_LV5_ID";
    public const string achievement_oil_lv6 = "ACHIEVEMENT_OIL_LV6_ID";
}
