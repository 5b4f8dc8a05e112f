/*
 * Shows a character pose by switching between the CharaDisplay objects in chara_display_: the
 * shown one fades out while the next one in the array takes the new pose. Display checks the pose
 * code against PoseTableAccessor and starts _ChangeCharacter. That coroutine counts its running
 * tweens, waits until their completion delegates bring the count back to zero, waits one more
 * frame and runs the callback. disp_idx_ names the display currently shown and is shared between
 * calls; Awake hides every display and resets it to 0.
 */
using UnityEngine;
using System.Collections;

namespace GameMain
{
    /// <summary>
    /// キャラクタアニメーション管理クラス
    /// </summary>
    public class GMViewChara : MonoBehaviour
    {
        /// <summary>
        /// SetNotify hands one notify object to every display; this interface adds OnCharaTap to
        /// what CharaDisplay.INotify asks for.
        /// </summary>
        public interface INotify : CharaDisplay.INotify
        {
            void OnCharaTap();
        };

		// 処理開始時の表示インデックス
		int disp_idx_;

        [SerializeField]
        private CharaDisplay[] chara_display_;
		
		Coroutine tween_anim_; 

        public void Display(string image_pose, Callback callback, float time = 0.25f)
        {
            // イメージポーズのチェック
            PoseTableAccessor tbl = Singleton<PoseTableAccessor>.Instance;
            if ( !tbl.IsContainsKey(image_pose) )
            {
                Debug.LogError("Not Found Pose Code:" + image_pose);
                return;
            }
            tween_anim_ = StartCoroutine(_ChangeCharacter(image_pose, callback, time));
        }

        public void FadeOut(float time = 0.5f)
        {
            foreach (var cdisp in chara_display_)
            {
                if ( cdisp.gameObject.activeSelf )
                {
                    // Only active displays are faded, and each one is deactivated when its own
                    // tween completes; disp_idx_ is left as is.
                    cdisp.SetAlphaTween(1.0f, 0.0f, 0.0f, time, iTween.EaseType.linear,
                        delegate { cdisp.gameObject.SetActive(false); });
                }
            }
        }

        public void SetButtonInteractable(bool bInteractable)
        {
            foreach ( var disp in chara_display_ )
            {
                disp.SetButtonInteractable( bInteractable );
            }
        }

        public void SetNotify(INotify notify)
        {
            foreach (var disp in chara_display_)
            {
                disp.SetNotify(notify);
            }
        }

		//----------------------------------------------------------
        private IEnumerator _ChangeCharacter(string image_pose, Callback callback, float time)
        {
            int block_count = 0;
            var cdisp = chara_display_[disp_idx_];
            // is_fade stays true when nothing is shown yet, so the first pose fades in.
            bool is_fade = true;
            GameObject gm = cdisp.gameObject;
            bool b_change;
            if (gm.activeSelf)
            {
                //キャラが表示されている
                b_change = !(image_pose.CompareTo(cdisp.Pose) == 0);
                if (b_change)
                {
                    //新しい指定ポーズと、現在の表示ポーズが異なる
                    PoseTableAccessor tbl = Singleton<PoseTableAccessor>.Instance;
                    PoseTableAccessor.Data new_data = tbl.GetData(image_pose);
                    PoseTableAccessor.Data cur_data = tbl.GetData(cdisp.Pose);
                    // フェード設定チェック
                    is_fade = ( new_data.PoseType != cur_data.PoseType );

                    block_count++;
                    if ( is_fade )
                    {
                        cdisp.SetAlphaTween(1.0f, 0.0f, 0.0f, time, iTween.EaseType.linear,
                            delegate { gm.SetActive(false); --block_count; });
                    }else{
                        cdisp.IsCutOff(true);
                        cdisp.SetAlphaTween(1.0f, 0.0f, 0.0f, time/2.0f, iTween.EaseType.linear,
                            delegate { gm.SetActive(false); --block_count; });
                    }
                    // The outgoing display goes to sibling index 0 and the incoming one to index
                    // 1, so the new pose draws over the one fading out.
                    gm.transform.SetSiblingIndex(0);
                }
            }
            else{
                b_change = true;
            }
            // If the same pose is already showing, nothing changes and the callback still runs
            // after one frame.
            if (b_change)
            {
                // ポーズの変更
                disp_idx_ = ( disp_idx_ + 1 ) % chara_display_.Length;
                cdisp = chara_display_[disp_idx_];
                cdisp.SetCharaPose(image_pose);
                cdisp.gameObject.SetActive(true);
                cdisp.IsCutOff(false);
                if ( is_fade )
                {
                    // フェードする
                    block_count++;
                    cdisp.SetAlphaTween(0.0f, 1.0f, 0.0f, time, iTween.EaseType.linear,
                        delegate { --block_count; });
                }else{
                    // フェードしない
                    cdisp.SetAlpha( 1.0f );
                }
                cdisp.transform.SetSiblingIndex(1);
            }
            while (block_count > 0)
            {
                yield return null;
            }
            yield return null;
            if ( callback != null ) {
                callback();
            }
            tween_anim_ = null;
        }

		//----------------------------------------------------------
        private void Awake()
        {
            disp_idx_ = 0;
            tween_anim_ = null;
            foreach (var cdisp in chara_display_)
            {
                cdisp.gameObject.SetActive(false);
            }
        }
	}
}
