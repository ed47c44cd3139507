using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A list whose rows are drawn by its owner through cellForRowAtIndexPath. Cells are made from
/// m_prefabCell once and bound to their rows again on each initialize or RestoreItems.
/// </summary>
public class UIScrollViewRecycle : MonoBehaviour {

	public delegate string GetProfileImageDelegate(UIScrollViewRecycle scrollView, int indexPath);
	public delegate void CellForRowAtIndexPathDelegate(UIScrollViewRecycle scrollView, UIScrollViewRecycleContent content, int indexPath);
	public delegate void RemoveCellContentsDelegate(UIScrollViewRecycle scrollView, int indexPath);
	public delegate void RequestInformationDelegate(UIScrollViewRecycle scrollView);
	public delegate void VoidDelegate();

	[SerializeField]
	UIScrollViewRecycleCell m_prefabCell;

	// Nothing is drawn, so every row has its cell and no row is ever scrolled out of view: the
	// profile image, paging and drag callbacks have no event to answer.
	public GetProfileImageDelegate getProfileImage;
	public CellForRowAtIndexPathDelegate cellForRowAtIndexPath;
	public RemoveCellContentsDelegate removeCellContents;
	public RequestInformationDelegate requestNextInformation;
	public RequestInformationDelegate requestPrevInformation;
	public VoidDelegate onDragFinished;
	public VoidDelegate onCompleteAsyncInitialize;

	public bool isRemoveAllWhenDisable = true;

	List<UIScrollViewRecycleContent> m_listContent = new List<UIScrollViewRecycleContent>();
	int m_cellCount = 0;

	public void initialize(int cellCount)
	{
		m_cellCount = cellCount;
		for (int i = m_listContent.Count; i < cellCount; ++i)
		{
			UIScrollViewRecycleCell cell = Instantiate(m_prefabCell);
			cell.transform.parent = transform;
			cell.name = "Cell" + i.ToString("D2");
			UIScrollViewRecycleContent content = cell.gameObject.AddComponent<UIScrollViewRecycleContent>();
			content.cell = cell;
			m_listContent.Add(content);
		}
		for (int i = 0; i < m_listContent.Count; ++i)
		{
			m_listContent[i].gameObject.SetActive(i < cellCount);
		}

		RestoreItems(false);

		if (onCompleteAsyncInitialize != null)
		{
			onCompleteAsyncInitialize();
		}
	}

	/// <summary>
	/// Binds every row to its cell again; isRemoveContents first lets the owner clear each row
	/// through removeCellContents.
	/// </summary>
	public void RestoreItems(bool isRemoveContents)
	{
		for (int i = 0; i < m_cellCount; ++i)
		{
			if (isRemoveContents && removeCellContents != null)
			{
				removeCellContents(this, i);
			}
			if (cellForRowAtIndexPath != null)
			{
				cellForRowAtIndexPath(this, m_listContent[i], i);
			}
		}
	}

	public UIScrollViewRecycleCell GetCell(int indexPath)
	{
		return m_listContent[indexPath].cell;
	}

	void OnDisable()
	{
		if (isRemoveAllWhenDisable == false)
		{
			return;
		}

		for (int i = 0; i < m_listContent.Count; ++i)
		{
			if (i < m_cellCount && removeCellContents != null)
			{
				removeCellContents(this, i);
			}
			Destroy(m_listContent[i].gameObject);
		}
		m_listContent.Clear();
		m_cellCount = 0;
	}
}
