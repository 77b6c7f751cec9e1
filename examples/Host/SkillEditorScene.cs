// The skill editor's scene, as Unity's editor opens it: its art is missing, so its objects are blank, and
// the components that the scene holds are put on them. The driver's object holds GamePanel, the test screen
// (SkillEditorMainUI): its first child is the tool panel with the parameter panel (ParametertTest), then
// its cast progress bar, and the buff show panel (CTShowPanel, BuffShowPanelForEditor with the parts the
// scene gives it), hidden until opened.
using UnityEngine;
using UnityEngine.UI;

public static class SkillEditorScene
{
    public static GameObject Make()
    {
        var driver = (GameObject)Object.Instantiate(Resources.Load("SkillEditor"));
        driver.name = "SkillEditor";
        Transform panel = driver.transform.Find("GamePanel");
        panel.Find("ToolPanel").gameObject.AddComponent<ParametertTest>();

        Transform ct = panel.Find("CTShowPanel");
        ct.gameObject.SetActive(false);
        var show = ct.gameObject.AddComponent<BuffShowPanelForEditor>();
        show.showImage = ct.Find("ShowImage").GetComponent<RawImage>();
        show.quit = ct.Find("QuitBtn").GetComponent<Button>();
        show.showUIEffectLayer = ct.Find("UIEffectLayer").gameObject;
        show.bodyResourceIDInput = ct.Find("BodyResourceIDInput").GetComponent<InputField>();
        show.changeBodyBtn = ct.Find("ChangeBodyBtn").GetComponent<Button>();
        show.playShowBtn = ct.Find("PlayShowBtn").GetComponent<Button>();

        // The cast progress bar holds its fill and its label.
        panel.Find("SkillProgressBar/SkillLoadingBar");
        panel.Find("SkillProgressBar/SkillPrgoressText");
        panel.gameObject.AddComponent<SkillEditorMainUI>();
        driver.AddComponent<SkillEditorDriver>();
        return driver;
    }
}
