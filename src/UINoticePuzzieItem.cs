/*
 * Shows the state of the party entry PartyDataMgr.PUZZIE_ID through a set of child images, a share
 * button and a claim button. While enabled, it listens for party data updates and for the share
 * URL, and it requests that URL on every enable. The claim button sends a recycle request for the
 * party's first item. The share button opens the share panel with the full URL from the SDK.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Game;

public class UINoticePuzzieItem : MonoBehaviour {
	private Button PuzzieShareButton;  
    private Button PuzzieGetButton;
	private GameObject PuzzieImg;

    private List<Image> imgs;

    void Awake() {
        PropsProxy ppy = GetComponent<PropsProxy>();
        PuzzieShareButton = ppy.Get<Button>("PuzzieShareButton");
        PuzzieShareButton.AddListener(OnPuzzieShareBtnClick);
        PuzzieGetButton = ppy.Get<Button>("PuzzieGetButton");
        PuzzieGetButton.AddListener(OnPuzzieGetBtnClick);
        PuzzieImg = ppy.GetGameObject("PuzzieImg");

        // Holds one entry per child of PuzzieImg, in child order, so index i pairs with bit i of
        // the condition mask in UpdateUI. A child without an Image adds null.
        imgs = new List<Image>();
        for (int i = 0; i < PuzzieImg.transform.childCount; i++) {
            Image bg_img = PuzzieImg.transform.GetChild(i).GetComponent<Image>();
            imgs.Add(bg_img);
        }
    }

    void OnEnable() {
        GameDispatcher.AddEventListener("PARTY_DATA_UPDATE", UpdateUI);    
        GameDispatcher.AddEventListener<string>("GET_SHARE_PUZZLE_URL", OnGetSharPuzzleUrl);
        // UpdateUI runs before the URL is requested, so the share button stays hidden until
        // OnGetSharPuzzleUrl stores a URL.
        UpdateUI();
        GetSharePuzzleUrl();
    }

    void OnDisable() {
        GameDispatcher.RemoveEventListener("PARTY_DATA_UPDATE", UpdateUI);
        GameDispatcher.RemoveEventListener<string>("GET_SHARE_PUZZLE_URL", OnGetSharPuzzleUrl);
    }

    private string shareUrl;
    void OnGetSharPuzzleUrl(string url) {
        shareUrl = url;
        // partyItem is checked for null because the URL can arrive before UpdateUI has found the
        // party.
        GameUtility.SetActiveSelf(PuzzieShareButton.gameObject, partyItem != null && partyItem.state == 2 && !string.IsNullOrEmpty(shareUrl));
    }

    void GetSharePuzzleUrl() {
        FNSdk.current.GetSharePuzzleUrl(SingletonMonoBehaviour<SDKCallBackManager>.Instance.httpLoginData.uid, 
            Singleton<Global>.Instance.role.id.ToString(),
            Singleton<Global>.Instance.role.name,
            Singleton<Global>.Instance.role.lv.ToString(), 
            Singleton<ServerListMgr>.Instance.currentSelectedServer.id.ToString(),
            Singleton<ServerListMgr>.Instance.currentSelectedServer.name,
            PartyDataMgr.PUZZIE_ID.ToString()
        );
    }

    void OnPuzzieShareBtnClick() {
        string url = FNSdk.current.GetShareFullUrl();
        if ( !string.IsNullOrEmpty(url)) {            
            BaseController<ShareController>.Instance.ShowShareChannelPanel(url, true, false, true, false, true, ShareController.SHARE_SCENE_GAME_HOME,PartyDataMgr.PUZZIE_ID.ToString());
        }
    }

    void OnPuzzieGetBtnClick() {
        p_party party = Singleton<PartyDataMgr>.Instance.GetParty(PartyDataMgr.PUZZIE_ID);
        // Assumes the party exists and has at least one item.
        BaseController<PartyController>.Instance.RequestPartyRecy(party.id, party.items[0].id);
    }
        
    private p_party_item partyItem;
    /// <summary>
    /// Only items[0] is read. State 3 or 4 enables every image, and state 3 also shows the claim
    /// button. In other states the images follow a bit mask, and an empty conds list leaves them as
    /// they were.
    /// </summary>
    void UpdateUI() {
        p_party party = Singleton<PartyDataMgr>.Instance.GetParty(PartyDataMgr.PUZZIE_ID);
        if (party != null) {            
            partyItem = party.items[0];
            GameUtility.SetActiveSelf(PuzzieShareButton.gameObject, partyItem.state == 2 && !string.IsNullOrEmpty(shareUrl));
           GameUtility.SetActiveSelf(PuzzieGetButton.gameObject, partyItem.state == 3);
           
            if (partyItem.state == 4 || partyItem.state == 3) {
                for (int i = 0; i < imgs.Count; i++) {
                    imgs[i].enabled = true;
                }
			} else {                
                if (partyItem.conds.Count > 0) {
                    // The mask is written in binary and reversed so that index i is bit i. For
                    // example, 6 gives "110", reversed "011": image 0 is off, images 1 and 2 are
                    // on, and any further images are off.
                    string result = Convert.ToString(partyItem.conds[0], 2);
                    char[] temp = result.ToCharArray();
                    List<char> chars = new List<char>(temp);
                    chars.Reverse();
                    for (int i = 0; i < imgs.Count; i++) {
                        if (chars.Count > i) {
                            imgs[i].enabled = chars[i] == '1' ? true : false;
                        } else {
                            imgs[i].enabled = false;
                        }
                    }
                }
            }
        }  
    }
}
