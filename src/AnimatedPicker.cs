/*
 * Drives an island-selection scroller. Start picks the island the scroller opens on, unlocks
 * islands whose last stage is completed and whose star requirement is met, and deactivates the
 * colliders of islands that stay locked. OnScroll rescales each visible island by its horizontal
 * distance from the scroller's center. Update treats the first island scaled to 110 or more as the
 * current one, tints the sky with its colour and restarts the background music when the choice
 * changes. OnScroll is the only shown writer of island scale, so an island can become current only
 * if maxSize is at least 110.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimatedPicker : MonoBehaviour {
    [SerializeField] private Picker.PickerScrollRect pickerScroll;

    public List<Transform> itemIslands;

    public Image sky;

    public List<Color> colors;

    private int lastIslandId;

    #region distancedFromCenter
    [SerializeField] private float minDistance;
    [SerializeField] private float minAlpha;
    [SerializeField] private float minSize;
    [SerializeField] private float maxSize;
    #endregion

    void Start() {
        // Opens on the current stage's world, turned into a zero-based item index by subtracting
        // one; an unlock in the loop below overrides it.
        pickerScroll.initialPositionItemIndex = GameManager.AA.Stages[GameManager.AA.CurrentStageID].IdWorld-1;

        // Unlock Island?
        for (int i = 0; i < itemIslands.Count; i++) {
            // Unlockato?
            if (!GameManager.AA.Islands[i].Unlock) {
                // Cerco l'ultimo livello
                int index = GameManager.AA.Stages.FindLastIndex(item => item.IdWorld.Equals(i));
                // Completato? lo sblocco e imposto come iniziale
                if (GameManager.AA.Stages[index].Completed && GameManager.AA.TotalStars >= GameManager.AA.Islands[i].RequiredStars) {
                    GameManager.AA.Islands[i].Unlock = true;
                    // Later islands overwrite this, so the highest-index island unlocked in this
                    // pass is where the scroller opens.
                    pickerScroll.initialPositionItemIndex = i;
                } else {
                    // disablito la possibilità di cliccare sull'isola
                    Collider[] cs = itemIslands[i].GetComponentsInChildren<Collider>();
                    foreach (Collider c in cs) {
                        // Deactivates the whole game object holding each collider, children
                        // included, not just the collider component.
                        c.gameObject.SetActive(false);
                    }
                }
            }
        }

        // The track name is one-based, so island 0 plays "Level1".
        AudioManager.PlayLoopBGM("Level" + (GameManager.AA.CurrentIslandID + 1));
    }

    // Invoked by PickerScrollRect via Inspector event.
    public void OnScroll(Vector2 normalizedPosition) {
        float size;

        // The amount of visible horizontal range in the scroll space.
        float halfVisibleWith = ((RectTransform)pickerScroll.transform).sizeDelta.x * 0.5f;
        // Left and right world-space edges of the visible window, each half the scroller's
        // sizeDelta width from its center.
        float left = pickerScroll.transform.position.x - halfVisibleWith;
        float right = pickerScroll.transform.position.x + halfVisibleWith;

        // t falls from 1 at the center to 0 at minDistance or beyond; with minDistance 200 and an
        // offset of 50, t = (200-50)/200 = 0.75 and the scale is minSize + 0.75*(maxSize-minSize).
        for (int i = 0; i < itemIslands.Count; i++) {
            // Each island's extent is approximated as half its localScale.x on each side of its
            // position; islands wholly outside the window keep their previous scale.
            if (itemIslands[i].position.x + itemIslands[i].localScale.x*0.5f < left ||
                right < itemIslands[i].position.x - itemIslands[i].localScale.x*0.5f) {
                continue;
            }

            // Calculate each items interpolation based on the distane from the center.
            float t = Mathf.Clamp01((minDistance - Mathf.Abs(itemIslands[i].position.x - pickerScroll.transform.position.x)) / minDistance);
            
            // Adjust item array based on interpolation.
            size = Mathf.Lerp(minSize, maxSize, t);

            // Apply changes to lists components
            itemIslands[i].localScale = new Vector3(size, size, size);
        }
    }

    void Update() {
        for (int i = 0; i < itemIslands.Count; i++) {
            // The break makes the lowest-index island at the threshold win; each island checked
            // before it sets -1, so -1 remains when none qualifies.
            if (itemIslands[i].localScale.x >= 110) {
                GameManager.AA.CurrentIslandID = i;
                sky.color = colors[i];

                break;
            } else {
                GameManager.AA.CurrentIslandID = -1;
            }
        }

        // lastIdsland starts at 0, so the first frame restarts the music unless island 0 is
        // current; with no current island the track requested is "Level0".
        if (lastIslandId != GameManager.AA.CurrentIslandID) {
            lastIslandId = GameManager.AA.CurrentIslandID;
            AudioManager.StopBGM();
            AudioManager.PlayLoopBGM("Level" + (GameManager.AA.CurrentIslandID + 1));
        }
    }
}
