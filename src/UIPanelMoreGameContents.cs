/*
 * Represents one row in the more-games list. Clicking the row opens a store page, and the row's
 * icon comes from a local image cache or is downloaded and then cached.
 */
using UnityEngine;
using System.Collections;

public class UIPanelMoreGameContents : MonoBehaviour {

	public UITexture m_tex;

	private string m_strLinkURL;
	private string m_strImageURL;
	private string m_strTitle;

	private void Awake(){
		// The click handler is attached to the row's own GameObject, so the whole row acts as the
		// button.
		GameDefine.Define.Instance.AddClickEventListener(this.gameObject, onClickLinkGame);
	}

	private void Start () {
	}

	public void initialize(string linkURL, string imageURL, string title){
		m_strLinkURL = linkURL;
		m_strImageURL = imageURL;
		m_strTitle = title;

		Texture2D tex = null;
		// A cache hit assigns the stored texture directly. A miss starts the download coroutine.
		if( GameDefine.Define.Instance.GetImageFromLocal(m_strImageURL, ref tex) ){
			m_tex.mainTexture = tex;
		}else{
			StartCoroutine( onLoadImageURL(m_strImageURL) );
		}
	}

	/// <summary>
	/// Shows a blank 4x4 texture until the download finishes, then loads the image into that same
	/// texture and saves it to the cache. Both paths break out of the loop, so the loop runs only
	/// once.
	/// </summary>
	private IEnumerator onLoadImageURL(string url){
		m_tex.mainTexture = new Texture2D(4, 4, TextureFormat.RGBA32, false);

		while(true){
			WWW www = new WWW(url);
			yield return www;
			// A failed download keeps the placeholder and is not cached, so the next showing tries again.
			if( !string.IsNullOrEmpty(www.error) ) break;
				
			www.LoadImageIntoTexture((Texture2D)m_tex.mainTexture);

			GameDefine.Define.Instance.SaveImageToLocal(url, (Texture2D)m_tex.mainTexture);
			
			break;
		}
	}
	
	private void onClickLinkGame(GameObject go){
		// The stored link value is prefixed with "com" before being passed to the store-page call.
		GameDefine.Define.Instance.ConnectReviewPage_Android("com" + m_strLinkURL);
	}
}
