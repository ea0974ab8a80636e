/*
 * One item of a looping scroll view. Setting Index moves the item to the position the view returns
 * for that index, renames it with a three-digit suffix and asks the view to update it.
 * ScrollerView must be assigned before Index is set.
 */
using UnityEngine;

namespace Plugins.MobaEditor.Scripts.UIExtensions{
	public class LoopScrollItem : MonoBehaviour {
		
		private LoopScrollerView _loopScrollerView;

		public LoopScrollerView ScrollerView {
			set { _loopScrollerView = value; }
		}

		#region Index

		int _index;

		/// <summary>
		/// 索引
		/// </summary>
		public int Index {
			get { return _index; }
			set {
				_index = value;
				transform.localPosition = _loopScrollerView.GetPosition(_index);
				name = "Item_" + _index.ToString("D3");
                _loopScrollerView.UpdateItem(_index);
			}
		}

		#endregion

		void Awake()
		{
			var rt = transform as RectTransform;
			rt.anchorMin = new Vector2(0.5f,0.5f);
			rt.anchorMax = new Vector2(0.5f,0.5f);
			rt.pivot  = new Vector2(0,1);
            rt.localScale = Vector3.one;
		}
	}

}
