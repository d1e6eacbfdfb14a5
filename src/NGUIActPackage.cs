/*
 * Shows a web view inside the area of an NGUI sprite frame, gated by the ad flag, an install check
 * and a stored rate. EnableDisplay decides whether to show it and, if so, fits the web view to the
 * sprite's collider and loads the URL. Display and Close then toggle visibility only if that load
 * did not throw.
 */
using UnityEngine;

	public class NGUIActPackage : MonoBehaviour
	{
		public delegate void UniWebComplete(bool success);

		public UniWebComplete OnUniWebComplete;

		[SerializeField]
		private GameObject frame;

		[SerializeField]
		private UIBasicSprite sprite;

		private bool view_stat;

		private bool autoshow;

		private int rate;

		private string installed;

		private InstallCheckPlugin ic;

		private WebViewObject webviewobj;

		private UniWebView uniwebview;

		private string errmessage = string.Empty;

		private Collider2D spritecoll2d;

		private bool isinit;

		private UniWebViewEdgeInsets insets;

		/// <summary>
		/// Visibility follows the frame, and the web view is shown or hidden along with it.
		/// </summary>
		public bool ViewStat
		{
			get
			{
				return frame.activeSelf;
			}
			set
			{
				frame.SetActive(value);
				if (webviewobj != null)
				{
					webviewobj.SetVisibility(value);
				}
			}
		}

		private void Awake()
		{
			errmessage = string.Empty;
			if (frame.activeSelf)
			{
				frame.SetActive(false);
			}
			// Defaults are a rate of 10 and an empty package name.
			rate = PlayerPrefs.GetInt("actadrate", 10);
			installed = PlayerPrefs.GetString("actadpackage", string.Empty);
			ic = gameObject.AddComponent<InstallCheckPlugin>();
			spritecoll2d = sprite.GetComponent<Collider2D>();
			if (webviewobj == null)
			{
				webviewobj = gameObject.AddComponent<WebViewObject>();
				webviewobj.Init(delegate(string msg)
				{
					Debug.Log(string.Format("CallFromJS[{0}]", msg));
				}, false, string.Empty, null, null, true);
			}
		}

		private void Start()
		{
		}

		public bool EnableDisplay()
		{
			// Random.Range(1, 10) on ints returns 1 to 9. Rate 10 therefore always passes, and
			// rate 5 passes for 1 to 4, four draws in nine. On refusal, the assignment disables
			// the collider and returns false.
			if (AdUtility.IsAd && !ic.isInstalled(installed) && Random.Range(1, 10) < rate)
			{
				SetUniWebViewMargin();
				Debug.Log("ActAd: Display OK");
				return true;
			}
			Debug.Log("ActAd: dont Displayed");
			return spritecoll2d.enabled = false;
		}

		public void Display()
		{
			if (!isinit)
			{
				AdExtension.AdDebug.LogWarning("ActPackage--->Init Err!!");
			}
			else
			{
				Debug.Log("ActPackage--->Display start!!!!!!!");
				ViewStat = true;
			}
		}

		public void Close()
		{
			if (!isinit)
			{
				AdExtension.AdDebug.LogWarning("ActPackage--->Init Err!!");
			}
			else
			{
				Debug.Log("ActPackage--->Close start!!!!!!!");
				ViewStat = false;
			}
		}

		/// <summary>
		/// Converts the collider's world bounds into pixel margins from each screen edge. For
		/// example, a max x of 980 on a 1080-wide screen gives a right margin of 100. isinit
		/// becomes true only if the load does not throw.
		/// </summary>
		private void SetUniWebViewMargin()
		{
			Vector3 screen_min = UICamera.mainCamera.WorldToScreenPoint(spritecoll2d.bounds.min);
			Vector3 screen_max = UICamera.mainCamera.WorldToScreenPoint(spritecoll2d.bounds.max);
			int left = (int)screen_min.x;
			int bottom = (int)screen_min.y;
			int right = Screen.width - (int)screen_max.x;
			int top = Screen.height - (int)screen_max.y;
			spritecoll2d.enabled = false;
			webviewobj.SetMargins(left, top, right, bottom);
			try
			{
				webviewobj.LoadURLWithData(GetAccessURL());
				isinit = true;
			}
			catch (System.Exception)
			{
				isinit = false;
			}
		}

		private string GetAccessURL()
		{
			string fid = "YOUR_FID";
			string url = PublicMethod.StringBuild(ServerExamination.BaseURL.TrimEnd('/').Replace("sisters", string.Empty), "api/escape/actpackage.php", "?fid=", fid, "&os=", "android", "&version=", "101", "&unique_id=", Crypt.Decrypt(PlayerPrefs.GetString("クッキー")));
			Debug.Log("ActWebViewURL------>fid：" + fid);
			return url;
		}

		public void LoadUniWebView()
		{
			ViewStat = true;
		}

		public void Reload()
		{
		}
	}
