/*
 * Section shown for seven-day notices. SetData looks up the party config for the notice's party_id
 * and shows its content, turning literal backslash-n sequences into line breaks. The button
 * dispatches event_str with party_id only when event_str is non-empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINoticePartyItem : MonoBehaviour 
{
    private Button EnterButton;
    private Text InfoText;
    private NoticeData data;
    private PartyData partyData;


    void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        EnterButton = pp.Get<Button>("EnterButton");
        EnterButton.AddListener(OnBtnClick);
        InfoText = pp.Get<Text>("InfoText");
    }

    public void SetData(NoticeData notice)
    {
        data = notice;
        partyData = Singleton<PartyDataMgr>.Instance.GetPartyConfig(data.party_id);
        InfoText.text = partyData.content.Replace("\\n", "\n");
    }


    private void OnBtnClick()
    {
        if (!string.IsNullOrEmpty(data.event_str))
        {
            GameDispatcher.Dispatch<int>(data.event_str, data.party_id);
        }
    }
}
