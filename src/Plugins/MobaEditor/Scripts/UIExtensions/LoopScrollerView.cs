using System;
using System.Collections.Generic;
using UnityEngine;

namespace Plugins.MobaEditor.Scripts.UIExtensions
{
	/// <summary>
	/// Vertical list that shows ItemCount entries with a fixed pool of items copied from Template.
	/// When the list scrolls, only the items that left the visible range take new indexes, and
	/// each new index is filled through OnUpdateItem.
	/// </summary>
	public class LoopScrollerView : MonoBehaviour
	{
		public LoopScrollItem Template;
		public int PoolSize = 6;
		public Vector2 ItemSize = new Vector2(100, 40);
		public float Spacing;

		/// <summary>
		/// 填充索引处的条目
		/// </summary>
		public Action<LoopScrollItem, int> OnUpdateItem;

		private readonly List<LoopScrollItem> mItems = new List<LoopScrollItem>();
		private int mItemCount;
		private float mScrollPosition;

		private float Stride
		{
			get { return ItemSize.y + Spacing; }
		}

		public int ItemCount
		{
			get { return mItemCount; }
			set
			{
				mItemCount = value;
				Refresh(true);
			}
		}

		/// <summary>
		/// How far the list has moved up, in units; 0 shows the first entry at the top.
		/// </summary>
		public float ScrollPosition
		{
			get { return mScrollPosition; }
			set
			{
				mScrollPosition = value;
				Refresh(false);
			}
		}

		/// <summary>
		/// The top-left corner of the item at index, relative to this view's centre.
		/// </summary>
		public Vector3 GetPosition(int index)
		{
			var size = ((RectTransform)transform).sizeDelta;
			return new Vector3(-size.x / 2, size.y / 2 - index * Stride + mScrollPosition, 0);
		}

		public void UpdateItem(int index)
		{
			var item = mItems.Find(i => i.Index == index);
			if (item != null && index < mItemCount && OnUpdateItem != null)
			{
				OnUpdateItem(item, index);
			}
		}

		private void Refresh(bool refill)
		{
			refill |= mItems.Count < PoolSize;
			while (mItems.Count < PoolSize)
			{
				var item = Instantiate(Template, transform);
				item.gameObject.SetActive(true);
				item.ScrollerView = this;
				mItems.Add(item);
			}

			int first = Math.Max(0, Math.Min((int)Math.Floor(mScrollPosition / Stride), mItemCount - PoolSize));
			var free = new Queue<int>();
			for (int index = first; index < first + PoolSize; ++index)
			{
				if (refill || !mItems.Exists(i => i.Index == index))
				{
					free.Enqueue(index);
				}
			}
			foreach (var item in mItems)
			{
				if (refill || item.Index < first || item.Index >= first + PoolSize)
				{
					// Shown before its index is set, so OnUpdateItem fills an active row.
					var index = free.Dequeue();
					item.gameObject.SetActive(index < mItemCount);
					item.Index = index;
				}
				else
				{
					item.transform.localPosition = GetPosition(item.Index);
				}
			}
		}
	}
}
