/*
 * Static helpers shared across the game: component searches over parents and direct children,
 * loading assets and textures from the project folder, bilinear texture resizing, color/hex
 * conversion and number and time formatting for labels. The methods keep no state; each works only
 * on its arguments plus Unity globals such as the scene, Camera.main and Application.dataPath.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

using Color = UnityEngine.Color;
using System.Linq;


internal sealed class Util
{
	
  /// <summary>
  /// Starts at the parent, so the object's own components are skipped, and returns the nearest
  /// ancestor's T, or null once the root is passed.
  /// </summary>
  public static T FindParent<T>(GameObject objectToCheck) where T: Component
	{
		Transform tempTransform = objectToCheck.transform.parent;
		while(tempTransform){
			if (tempTransform.GetComponent<T>() != null){
				return tempTransform.GetComponent<T>();
			}
			tempTransform = tempTransform.parent;
		}
		return default(T);
	}
	
	/// <summary>
	/// Only direct children are checked, taking the first T on each; children without one are
	/// skipped, so the array may be empty.
	/// </summary>
	public static T[] FindChildren<T>(GameObject obj) where T: Component
	{
		List<T> foundChildren = new List<T>();
		for (int i=0; i<obj.transform.childCount; i++){
			if (obj.transform.GetChild(i).GetComponent<T>() != null){
				foundChildren.Add(obj.transform.GetChild(i).GetComponent<T>());
			}
		}
		return foundChildren.ToArray();
	}

	public static T[] FindChildren<T>(string objectName) where T: Component
	{
		// GameObject.Find gives null when no active object has that name, and the overload then
		// fails on obj.transform.
		GameObject tempObject = GameObject.Find (objectName);
		return FindChildren<T>(tempObject);
	}

 	public static T FindChild<T>(GameObject obj) where T: Component
	{

		for (int i=0; i<obj.transform.childCount; i++){
			if (obj.transform.GetChild(i).GetComponent<T>() != null){
				return obj.transform.GetChild(i).GetComponent<T>();
			}
		}
		return default(T);
	}

	public static T FindChild<T>(string objectName) where T: Component
	{
		GameObject tempObject = GameObject.Find (objectName);
		return FindChild<T>(tempObject);
	}

	/// <summary>
	/// Matches the main camera's rotation, then turns 180° about the object's own Y axis so its
	/// forward axis points back toward the camera.
	/// </summary>
	public static void RotateToMainCamera(Transform toRotate)
	{
		toRotate.rotation = Camera.main.transform.rotation;
		toRotate.Rotate(0,180,0);
	}

	/// <summary>
	/// Copies the array while skipping null entries; ToStandardTypeList below does the same for any
	/// T, where value-type elements are never null and so are all kept.
	/// </summary>
	public static List<T> ToList<T>(T[] arrayToConvert) where T: Component
	{
		List<T> newList = new List<T>();
		foreach(T item in arrayToConvert){
			if(item != null){
				newList.Add(item);
			}
		}
		return newList;
	}

	public static List<T> ToStandardTypeList<T>(T[] arrayToConvert)
	{
		List<T> newList = new List<T>();
		foreach(T item in arrayToConvert){
			if(item != null){
				newList.Add(item);
			}
		}
		return newList;
	}

	/// <summary>
	/// The 1x1 size is only a placeholder: LoadImage resizes the texture to the image decoded from
	/// the asset's bytes.
	/// </summary>
	public static Texture2D ConvertTextAssetToTexture(TextAsset asset,bool compressed, bool readable=false)
	{

		if(asset == null)
			return null;
		Texture2D tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		tex.name = asset.name;
		tex.hideFlags = HideFlags.DontSave;
		tex.wrapMode = TextureWrapMode.Clamp;
		tex.filterMode = FilterMode.Bilinear;
		tex.anisoLevel = 0;
		tex.LoadImage(asset.bytes);
		
		if(compressed)
			tex.Compress(true);

		// makeNoLongerReadable uploads the texture and drops its CPU copy, so later pixel reads
		// fail unless readable is true.
		if(!readable)
			tex.Apply(false, true);

		return tex;
	}

	public static T[] GetAtPath<T>(string path)
	{
		ArrayList al = new ArrayList();
		string[] fileEntries = Directory.GetFiles(Application.dataPath+"/"+ path);
		foreach(string fileName in fileEntries)
		{
			// fix directories for Windows, so the file name after the last separator is appended
			string fixedFileName = fileName.Replace('\\', '/');
			// For path Textures and file .../Assets/Textures/a.png, the last slash comes before
			// a.png, so localPath becomes Assets/Textures/a.png; files that do not load as T are
			// skipped.
			int assetPathIndex = fixedFileName.LastIndexOf("/");
			string localPath = "Assets/" + path;
         
			if (assetPathIndex > 0)
				localPath += fixedFileName.Substring(assetPathIndex);

			UnityEngine.Object t = Resources.LoadAssetAtPath(localPath, typeof(T));
         
			if(t != null)
				al.Add(t);
		}
		T[] result = new T[al.Count];
		for(int i=0;i<al.Count;i++)
			result[i] = (T)al[i];

		return result;
	}

	public static T FindAssetInPath<T>(string path, string prefix) where T : UnityEngine.Object
	{
		// Split with count 2 drops the first segment, as in Assets/Sprites becoming Sprites,
		// before joining with Application.dataPath; a path without '/' throws on index [1].
		string[] fileEntries = Directory.GetFiles(Application.dataPath + "/"+ path.Split(new char[] {'/'}, 2)[1]);
		foreach(string fileName in fileEntries)
		{
			// fix directories for Windows
			string fixedFileName = fileName.Replace('\\', '/');

			int assetPathIndex = fixedFileName.LastIndexOf("/");
			string localPath = path;

			if (assetPathIndex > 0)
			{
				string file = fixedFileName.Substring(assetPathIndex + 1);

				if (!file.StartsWith(prefix))
				{
					continue;
				}

				localPath += "/" + file;
			}

			UnityEngine.Object t = Resources.LoadAssetAtPath(localPath, typeof(T));
			return t as T;
		}

		return default(T);
	}

	public static void ForcePath(string filePath) {
		Directory.CreateDirectory(Path.GetDirectoryName(filePath));
	}

	public static void Kill(MonoBehaviour beh) {
		UnityEngine.Object.Destroy(beh);
	}
	public static void Kill(GameObject gameObject) {
		// Destroy takes effect only at the end of the frame, so detaching first removes the object
		// from its parent's children at once.
		gameObject.transform.parent=null;
		UnityEngine.Object.Destroy(gameObject);
	}


/// <summary>
/// Only algo 1, bilinear sampling, is implemented; other values log a message and return the new,
/// unfilled texture. tex must be readable for GetPixel.
/// </summary>
public static Texture2D resizeTexture(Texture2D tex, int width, int height, int algo = 1) {
		//bilinear
		Texture2D bilinear = new Texture2D (width, height);
		float percentX, percentY;
		int x1, x2, y1, y2;
		Color tx1, tx2, ty1, ty2;
		float xdiff, xdiff2, ydiff, ydiff2, red, green, blue, alpha;

		switch (algo) {
		case 1:
			tx1 = new Color();
			tx2 = new Color();
			ty1 = new Color();
			ty2 = new Color();
			// percentX is the source step per target column: shrinking 4 pixels to 2 gives 2, so
			// column 1 reads source 2; growing 2 to 4 gives 0.5, so column 1 blends source 0 and 1
			// half each.
			percentX = (float)(tex.width) / width;
			percentY = (float)(tex.height) / height;
			for(int i=0;i<width;i++)
			{
				for(int j=0;j<height;j++)
				{
					x1 = (int)Mathf.Floor(i*percentX) ;
					y1 = (int)Mathf.Floor(j*percentY) ;
					
					x2 = x1+1;
					if(x2>=tex.width)
					{
						x2 = x1;
					}
					
					y2 = y1+1;
					if(y2>=tex.height)
					{
						y2 = y1;
					}
					
					xdiff = (i*percentX - x1);
					ydiff = (j*percentY - y1);
					xdiff2 = (1-xdiff);
					ydiff2 = (1-ydiff);
					
					//get the neighbour 4 pixel
					tx1 = tex.GetPixel(x1,y1);
					tx2 = tex.GetPixel(x2,y1);
					ty1 = tex.GetPixel(x1,y2);
					ty2 = tex.GetPixel(x2,y2);
					
					// Each channel mixes the two pixels of row y1 and the two of row y2 by xdiff,
					// then mixes those rows by ydiff.
					blue = (xdiff2*tx1.b+xdiff*tx2.b)*ydiff2+(xdiff2*ty1.b+xdiff*ty2.b)*ydiff;
					green = (xdiff2*tx1.g+xdiff*tx2.g)*ydiff2+(xdiff2*ty1.g+xdiff*ty2.g)*ydiff;
					red = (xdiff2*tx1.r+xdiff*tx2.r)*ydiff2+(xdiff2*ty1.r+xdiff*ty2.r)*ydiff;
					alpha = (xdiff2*tx1.a+xdiff*tx2.a)*ydiff2+(xdiff2*ty1.a+xdiff*ty2.a)*ydiff;
					
					bilinear.SetPixel(i,j,new Color(red,green,blue,alpha));
				}
			}
			bilinear.Apply();
			break;

		default:
			Debug.Log("not implemented");
			break;
		}

		return bilinear;

	}

	/// <summary>
	/// Every key must be a string or the foreach cast throws; values that are not strings become
	/// null through the as cast.
	/// </summary>
	public static Dictionary<string,string> ToDictionary(Hashtable hashtable) {
		Dictionary<string, string> dict = new Dictionary<string, string>();
		foreach(string key in hashtable.Keys)
		{
			string value = hashtable[key]as string;
			dict.Add(key, value);
		}
		return dict;
	}

	public static string ColorToHex(Color32 color)
	{
		string r = color.r.ToString("X2");
		string g = color.g.ToString("X2");
		string b = color.b.ToString("X2");
		
		
		string hex = r  + g + b;
		return hex;
	}
	/// <summary>
	/// Reads six hex digits from the start, so a leading '#' makes byte.Parse throw; alpha is
	/// always 255, and ColorToHex likewise writes no alpha.
	/// </summary>
	public static Color HexToColor(string hex)
	{
		byte r = byte.Parse(hex.Substring(0,2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), NumberStyles.HexNumber);
		return new Color32(r,g,b, 255);
		
	}


	//extended GetComponentsInChildren, this starts searching only from 1 layer down
	public static T[] GetComponentsInChildrenLayered<T>(GameObject objectToCheck) where T: Component
	{
		List<T> listOfComponents = new List<T>();
		for(int i=0;i<objectToCheck.transform.childCount;i++){


			if(objectToCheck.transform.GetChild(i).GetComponent<T>()!=null){
				listOfComponents.Add(objectToCheck.transform.GetChild(i).GetComponent<T>());

			}

		}
		return listOfComponents.ToArray();
	}

	public static string GetFloatTimeToString(float value)
	{
		string viewableString = string.Empty;

		// 3725.9 s gives seconds 3725 % 60 = 5, minutes 62 % 60 = 2 and hours 1, so "1:02:05";
		// hours are neither padded nor wrapped.
		int wholeNumbers= Mathf.FloorToInt(value);

		int seconds = wholeNumbers % 60;
		int minutes = Mathf.FloorToInt(value / 60) % 60;
		int hours = Mathf.FloorToInt(value / 60 / 60);

		viewableString = hours + ":" + (minutes < 10 ? ("0" + minutes) : minutes.ToString()) + ":" + (seconds < 10 ? ("0" + seconds) : seconds.ToString());

		return viewableString;
	}

	//GetFloatToString(1.2,2) => 1,20
	public static string GetFloatToString(float value,int digits,string separator = ",",bool alwaysAllDigits = true)
	{
		// A negative value is formatted as its positive counterpart with a minus sign, since Floor
		// would round it down.
		if(value < 0) return "-" + GetFloatToString(-value, digits, separator, alwaysAllDigits);
		int wholeNumberPart = Mathf.FloorToInt(value);

		float divider = Mathf.Pow(10,digits);
		// The fraction is scaled to digits places and floored: 1.0625 with 3 digits gives 1062 −
		// 1000 = 62.
		int TailDigits = Mathf.FloorToInt(value * divider);
		TailDigits -= wholeNumberPart * Mathf.FloorToInt(divider);

		string stringReady = string.Empty;

		if(alwaysAllDigits)
		{
			if(digits != 0)
			{
				if(TailDigits != 0)
				{
					//put leading Zero
					int amountOfDigitsInTailDigits = digits;
					// Counts zero places by dividing down: for 62 with 3 digits, 62→6 adds none
					// and 6→0 adds one "0", giving "1,062".
					string leadingZero = string.Empty;
					int testingInt = TailDigits;
					while(amountOfDigitsInTailDigits > 1){
						amountOfDigitsInTailDigits--;
						testingInt /= 10;
						if(testingInt <= 0){
							leadingZero += "0";
						}
					}
					stringReady = wholeNumberPart.ToString() + separator + leadingZero + TailDigits.ToString();
				}else{
					stringReady = wholeNumberPart.ToString() + separator ;
					
					int i = digits;
					while(i >0)
					{
						i--;
						stringReady += "0";
					}
				}
			}else{
				stringReady = wholeNumberPart.ToString();
			}
		}else
		{
			// Trailing zeros drop here, so 2.5 with 2 digits gives "2,5"; float.ToString uses the
			// current culture, so the replace only matters where that culture writes a point.
			stringReady = ((TailDigits/divider + wholeNumberPart)*1f).ToString();
			stringReady = stringReady.Replace(".",separator);
		}


		return stringReady;
	}

	//GetFloatToStringDigitsWide
	public static string GetFloatToStringDigitsWide(float value,int digits)
	{
		// Left-pads with zeros to digits characters, separator included: 2.5 with 4 gives "2,5"
		// and then "02,5"; digits also sets the decimal places.
		string fixedFloat = GetFloatToString(value,digits,",",false);
		int sizeOfString = fixedFloat.Length;
		if(sizeOfString < digits){
			for(int i=0;i<(digits- sizeOfString);i++){
				fixedFloat = "0" + fixedFloat;
			}
		}
		return fixedFloat;
	}
	//GetIntToStringDigitsWide
	//0 with 3 digits => 000
	public static string GetIntToStringDigitsWide(int value,int digits)
	{
		string fixedInt = value.ToString();
		int sizeOfString = fixedInt.Length;
		if(sizeOfString < digits){
			for(int i=0;i<(digits- sizeOfString);i++){
				fixedInt = "0" + fixedInt;
			}
		}

		return fixedInt;
	}

	/// <summary>
	/// Only ' ' counts as blank: an empty string returns true, while a tab counts as content.
	/// </summary>
	public static bool isWhiteSpace(string str)
	{
		bool isnowhitespace = false;
		for(int i=0;i<str.Length;i++){
			if(str[i]!=' '){
				isnowhitespace = true;
				break;
			}
		}
		return !isnowhitespace;
	}


}
