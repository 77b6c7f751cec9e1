// The skill editor's window, as Unity's editor shows it beside the skill editor's scene: the host takes its lines
// and each calls the editor's data classes. list: the skills and buffs by id and name; current, second, speed ID:
// the skills that the skill buttons cast; buff ID: the buff that the show panel plays; add skill ID, add buff ID;
// changeid ID, changeid buff ID: the current skill's or buff's new id; remove: the current skill; sort: its
// actions; save: both files.
public static class SkillEditorWindow
{
    /// <summary>Runs one line of the window; returns what it prints, or null for a line that is not the window's.</summary>
    public static string Execute(string line)
    {
        var skills = Singleton<SkillDataMgrForEditor>.Instance;
        var buffs = Singleton<BuffDataMgrForEditor>.Instance;
        string[] w = line.Trim().Split(' ');
        int id = 0;
        if (w.Length > 1) int.TryParse(w[w.Length - 1], out id);
        switch (w[0])
        {
            case "list":
                return "skills: " + string.Join(" ", skills.GetSkillsName()) + "\nbuffs: " + string.Join(" ", buffs.GetBuffsName())
                    + "\ncurrent " + (skills.currentSkill != null ? skills.currentSkill.id : 0) + ", second " + skills.secendSkill
                    + ", speed " + skills.speedSkill + ", buff " + (buffs.currentBuff != null ? buffs.currentBuff.id : 0) + "\n";
            case "current": skills.currentSkill = skills.GetSkill(id); return "";
            case "second": skills.secendSkill = id; return "";
            case "speed": skills.speedSkill = id; return "";
            case "buff": buffs.currentBuff = buffs.GetBuff(id); return "";
            case "add":
                if (w.Length > 1 && w[1] == "buff") buffs.AddBuff(id);
                else skills.AddSkill(id);
                return "";
            case "changeid":
                if (w.Length > 2 && w[1] == "buff" && buffs.currentBuff != null) buffs.ChangeBuffID(id, buffs.currentBuff);
                else if (w.Length == 2 && skills.currentSkill != null) skills.ChangeSkillID(id, skills.currentSkill);
                return "";
            case "remove": skills.RemoveCurrentSkill(); return "";
            case "sort":
                if (skills.currentSkill != null) skills.SortAction();
                return "";
            case "save":
                skills.ExportSkillData();
                buffs.ExportSkillData();
                return "";
            default: return null;
        }
    }
}
