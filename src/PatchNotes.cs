/*
 * Holds the patch-notes text as TextMeshPro rich-text strings in an English and a Chinese version,
 * and puts one version into a text field whenever the object is enabled.
 */
using TMPro;
using UnityEngine;

public class PatchNotes : MonoBehaviour
{
    /// <summary>
    /// Release headings use yellow color tags, and the \r\n sequences give one line per change.
    /// </summary>
    public static string patch_1_0_6 = "<color=yellow>*Patch V1.0.6*</color>\r\n- Adjusted rates for Shop Upgrade\r\n- Fixed a minor issue when renaming Dwarves\r\n- HINT: You can change several game settings in the 'Options'";
    public static string patch_1_0_6_cn = "<color=yellow>版本V1.0.6</color>\r\n- 应玩家的呼应调整了商店升级的数值\r\n- 修复了重命名矮人时的一个问题\r\n- 提示：你可以在'选项'中更改多个游戏设置";

    /// <summary>
    /// Despite its name, this string holds the notes for versions 1.0.5 down to 1.0.0, each section
    /// separated by a blank line.
    /// </summary>
    public static string patch_1_0_0 = "<color=yellow>*Patch V1.0.5*</color>\r\n- Adjusted stats on Sun Archer items\r\n- Adjusted attack stat for all Staves (Attack does not affect magic damage)\r\n- Improved leaderboards display\r\n- Fixed several small translation issues\r\n\r\n<color=yellow>*Patch V1.0.4*</color>\r\n- Increased bounty of several Orcs\r\n- Reduced stats on the Orc 'Pike' weapon\r\n- Forge will now be unlocked after battle 20\r\n- Storage will now be unlocked after battle 30\r\n- Fixed a bug where gold would not be correctly displayed in the Forge\r\n\r\n<color=yellow>*Patch V1.0.3*</color>\r\n- Reduced 'Chance to Poison' for Rare Orcs\r\n- Adjusted bonus weight from forging\r\n- Fixed a bug where 'Gold Ore' would not grant any gold\r\n- Fixed some minor visual bugs and translations\r\n\r\n<color=yellow>*Patch V1.0.2*</color>\r\n- Added Steam achievements that will grant additional gems!\r\n\r\n<color=yellow>*Patch V1.0.1*</color>\r\n- Reduced damage of several Rare Orcs\r\n- Reduced costs for Skill Tree reset\r\n- Added more information to the Tutorial\r\n- Fixed a bug where off-hand daggers would not be displayed correctly\r\n- Fixed some issues with the leaderboards\r\n- Fixed some translations\r\n\r\n<color=yellow>*Update V1.0.0*</color>\r\nWelcome to the dwarven halls! This is the beginning of Early Access.";
    /// <summary>
    /// Chinese counterpart of the string above, with the same section order.
    /// </summary>
    public static string patch_1_0_0_cn = "<color=yellow>版本更新 V1.0.5</color>\r\n调整了“日耀弓”物品的属性\r\n调整了所有法杖的攻击属性（攻击不影响魔法伤害）\r\n优化了排行榜的显示\r\n修复了几处小的翻译问题\r\n\r\n<color=yellow>版本更新 V1.0.4</color>\r\n提高了几种兽人的赏金\r\n降低了兽人“长矛”武器的属性\r\n第20场战斗后现在可以解锁锻造\r\n第30场战斗后现在可以解锁仓库\r\n修复了锻造中金币显示不正确的bug\r\n\r\n<color=yellow>版本更新 V1.0.3</color>\r\n降低了稀有兽人的“中毒几率”\r\n调整了锻造时的额外属性增加\r\n修复了“金矿石”不授予任何金币的bug\r\n修复了一些小的视觉bug和翻译问题\r\n\r\n<color=yellow>版本更新 V1.0.2</color>\r\n添加了将授予额外宝石的Steam成就！\r\n\r\n<color=yellow>版本更新 V1.0.1</color>\r\n减少了几种稀有兽人的伤害\r\n降低了技能树重置的成本\r\n在教程中添加了更多信息\r\n修复了副手匕首不正确显示的bug\r\n修复了与排行榜相关的一些问题\r\n修复了一些翻译问题\r\n\r\n<color=yellow>更新 V1.0.0</color>\r\n欢迎来到矮人大厅！这是早期访问的开始。";

    public TMP_Text patchNoteText;

    /// <summary>
    /// Runs on each enable, so reopening the popout picks up the current language. Only the Chinese
    /// setting gets the Chinese text, and both branches show the 1.0.6 notes alone.
    /// </summary>
    private void OnEnable()
    {
        if (LocalizationManager.Instance.currentLanguageSetting == "zh-Hans")
        {
            patchNoteText.text = patch_1_0_6_cn;
        }
        else
        {
            patchNoteText.text = patch_1_0_6;
        }
    }
}
