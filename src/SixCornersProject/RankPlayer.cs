/*
 * Shows one ranking row. Set writes the rank, name and score texts and picks gender sprite 6 +
 * _genderID, so 0 gives 6. It moves the row to RankCtrl.StartHeight + (rank - 1) *
 * RankCtrl.ClearanceHeight, so rank 3 sits two steps from rank 1. While enabled, the row listens
 * to GameEventManager.ClearAll and destroys itself when that event is raised.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SixCornersProject
{
    public class RankPlayer : MonoBehaviour
    {

        public tk2dSprite gender;

        public Image headim;
        public TextMesh rank, name, score;

        private void OnEnable()
        {
            GameEventManager.ClearAll += ClearAll;
        }

        private void OnDisable()
        {
            GameEventManager.ClearAll -= ClearAll;
        }

        private void ClearAll()
        {
            Destroy(gameObject);
        }

        public void Set(int _rank, int _genderID, string _name, int _score)
        {
            rank.text = _rank.ToString();
            gender.spriteId = 6 + _genderID;
            name.text = _name;
            score.text = _score.ToString();

            transform.localScale = Vector3.one;
            transform.localPosition = new Vector3(0, RankCtrl.StartHeight + (_rank - 1) * RankCtrl.ClearanceHeight, 0);
        }

        public void SetHeadIm(Sprite _headim)
        {
            if(gameObject.activeSelf)
                headim.overrideSprite = _headim;
        }
    }
}
