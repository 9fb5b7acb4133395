/*
 * Loads the player's selected character skin prefab on first request and replaces it when the
 * stored selection changes.
 */
using UnityEngine;

namespace Turkey {
    // store and managed the character skins
    public class SkinManager {
        private string[] skinNames = new string[]{"ClassicSkin", "NekoSkin"};
        private Skin currentSkin;
        private int currentSkinId;

        public Skin GetCurrentSkin() {
            if (currentSkin == null) {
                currentSkinId = GameData.SingleInstance.CurrentUserPref.selectedSkinIndex;
                // The selection indexes skinNames, so 1 loads Prefabs/Skin/NekoSkin; an index past
                // the array throws.
                LoadSkin(skinNames[currentSkinId]);
            }
            return currentSkin;
        }

        public void ChangeSkin() {
            // Before any load currentSkinId is 0, so a selection of 0 loads nothing here.
            if (currentSkinId != GameData.SingleInstance.CurrentUserPref.selectedSkinIndex) {
                currentSkinId = GameData.SingleInstance.CurrentUserPref.selectedSkinIndex;
                LoadSkin(skinNames[currentSkinId]);
            }
        }

        private void LoadSkin(string name) {
            if (currentSkin != null) {
                // DontDestroyOnLoad keeps old skins alive across scene loads, so only this removes
                // them.
                GameObject.Destroy(currentSkin.GetGameObject());
            }
            var go = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Skin/" + name));
            GameObject.DontDestroyOnLoad(go);
            currentSkin = go.GetComponent<Skin>();
        } 
    }
}
