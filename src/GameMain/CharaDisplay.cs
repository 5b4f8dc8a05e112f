/*
 * Shows a character made of a top image and a bottom image, and passes taps to a listener.
 * SetCharaPose looks the pose name up in the PoseTableAccessor singleton and assigns each half its
 * pose and local offset. It also remembers the name for the Pose getter. Fading runs as a tween on
 * this object's CanvasGroup, while alpha, cutoff and button toggles apply directly. Taps reach
 * OnCharaTap, which calls the INotify given to SetNotify if one is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameMain {
	public class CharaDisplay : MonoBehaviour {
		private enum E_CHARA_INDEX {
			top,
			bottom,
			num,
		}
		public interface INotify {
			void OnCharaTap();
		}

		private INotify notify_ = null;

		[SerializeField]
		private CanvasGroup canvas_group_ = null;
		[SerializeField]
		private CharaImage[] chara_image_ = new CharaImage[(int)E_CHARA_INDEX.num];

		private string pose_;

		public void SetCharaPose(string pose)
		{
			PoseTableAccessor table = Singleton<PoseTableAccessor>.Instance;
			// An unknown pose name leaves both images and the stored Pose unchanged.
			if(table.IsContainsKey(pose)) {
				PoseTableAccessor.Data data = table.GetData(pose);
				CharaImage chara = chara_image_[(int)E_CHARA_INDEX.top];
				chara.Pose = data.Top;
				chara.transform.localPosition = data.OffsetTop;
				chara = chara_image_[(int)E_CHARA_INDEX.bottom];
				chara.Pose = data.Bottom;
				chara.transform.localPosition = data.OffsetBottom;
				pose_ = pose;
			}
		}

		//ポーズ名称の取得
		public string Pose { get { return pose_; } }

		//フェード管理
		public void SetAlphaTween(float from_alpha, float to_alpha, float delay, float time, iTween.EaseType etype, Callback callback)
		{
			TweenUtil.SetCanvasGroupAlphaTween(gameObject, from_alpha, to_alpha, delay, time, etype,callback);
		}
		public void SetAlpha(float alpha)
		{
			canvas_group_.alpha = alpha;
		}
		
		public void SetButtonInteractable(bool bInteractable)
		{
			foreach(CharaImage image in chara_image_) {
				image.GetComponent<Button>().interactable = bInteractable;
			}
		}

		/// <summary>
		/// Sets CutOff to 1 on every image when true and to 0 when false.
		/// </summary>
		public void IsCutOff(bool is_cutoff)
		{
			float cutoff_value;
			if(is_cutoff) {
				cutoff_value = 1.0f;
			}
			else {
				cutoff_value = 0.0f;
			}

			foreach(CharaImage image in chara_image_) {
				image.CutOff = cutoff_value;
			}
		}

		public void StopTween()
		{
			iTween.Stop(this.gameObject);
		}

		//setter
		public void SetNotify(INotify notify) { notify_ = notify; }

		//UI
		public void OnCharaTap()
		{
			if(notify_ != null) {
				notify_.OnCharaTap();
			}
		}
	}
}
