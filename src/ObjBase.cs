/*
 * Gives MonoBehaviour subclasses a shared set of helpers. Messages go through one lazily created
 * ROOT object, and sounds play through an AudioSource that is created on demand. A static list of
 * recently started clips blocks the same clip name from stacking across every instance. It also
 * searches hierarchies by name, tag or instance id, and walks child trees to freeze, fade, redraw,
 * count or destroy them. Subclasses hook in by overriding OnPause, CatchMessage, onFreeze and
 * onUnfreeze.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjBase : MonoBehaviour
{	
	/// <summary>
	/// Single scene-wide message hub; the static message methods create it on first use through
	/// initROOT.
	/// </summary>
	public static GameObject ROOT;
	/// <summary>
	/// Clips started within the last 0.25 seconds, shared by every instance; null when none are
	/// recent.
	/// </summary>
	private static AudioData[] audioList;
		
	/// <summary>
	/// When set, freeze and unfreeze leave this object untouched and also stop there, so its
	/// children are not reached through it.
	/// </summary>
	public bool ignoreFreeze;
	protected static bool hack = false;
	protected static bool phoophell = false;
	public static bool mute = false;
	
	private bool free;
	/// <summary>
	/// Set by freeze and cleared by unfreeze; subclasses read it to skip their per-frame work.
	/// </summary>
	protected bool frozen = false;
	private bool isFlipped;
	
	/// <summary>
	/// Cached by GetAudioSource so the component lookup happens once per instance.
	/// </summary>
	protected AudioSource ca;
	
	/// <summary>
	/// One entry per clip array passed to playAnimation, keeping that array's Randomizer between
	/// calls.
	/// </summary>
	private AnimationData[] animDataList;
	
	
	// METODOS ESTATICOS	
	public static void initROOT()
	{
		// Only one ROOT is made; later calls reuse the existing object.
		if (ROOT == null)
		{
			ROOT = new GameObject("ROOT");
			ROOT.AddComponent<Root>();
		}
	}
	
	/// <summary>
	/// Null or empty messages are dropped before ROOT is created, so an empty message never spawns
	/// the hub.
	/// </summary>
	public static void SendMessageDown(string message)
	{
		if (message != null && message.Length > 0)
		{
			if (ROOT == null)
				initROOT();
			ROOT.GetComponent<Root>().SendMessageDown(message);			
		}
	}
	
	/// <summary>
	/// Same guard as SendMessageDown, but it hands the message to Root.MessageManager instead.
	/// </summary>
	public static void SendMessageUp(string message)
	{
		if (message != null && message.Length > 0)
		{
			if (ROOT == null)
				initROOT();
			ROOT.GetComponent<Root>().MessageManager(message);
		}
	}
	
	/// <summary>
	/// Strips behaviour from an object but keeps the GameObject; Destroy is deferred to the end of
	/// the frame, so the components still exist for the rest of it.
	/// </summary>
	public static void ClearObject(GameObject obj)
	{
		Collider col = obj.GetComponent<Collider>();
		if (col != null)
			Destroy(col);
		
		// This includes any ObjBase on the object, so calling it on one's own gameObject removes
		// the caller as well.
		MonoBehaviour[] scripts = obj.GetComponents<MonoBehaviour>();
		if (scripts != null && scripts.Length > 0)
		{
			foreach(MonoBehaviour script in scripts)
				Destroy(script);
		}
	}
	
	/// <summary>
	/// Rebuilds audioList with only the recent entries, so it never grows past the clips started in
	/// the last quarter second.
	/// </summary>
	private static void CheckAudioList()
	{		
		if (audioList != null)
		{
			// create new list with active audioClip only
			ArrayList newList = new ArrayList();
			foreach(AudioData a in audioList)
			{
				// Example: a clip started at time 10.0 is kept at 10.2 and dropped at 10.3.
				if (Time.time - a.startTime <= 0.25f)
					newList.Add(a);
			}
		
			// chech new list length
			if (newList.Count > 0)
			{
				// redim audioList
				audioList = new AudioData[newList.Count];
				for (int i=0; i<newList.Count; i++)
					audioList[i] = (AudioData)newList[i];
			}
			else
				audioList = null;				
		}		
	}
	
	/// <summary>
	/// Prunes the list first, so the answer reflects only the last 0.25 seconds; a null clip counts
	/// as not playing.
	/// </summary>
	private static bool HasAudio(AudioClip clip)
	{
		// ckeck list
		CheckAudioList();
		if (audioList == null || clip == null)
			return false;
		
		// check audio clips
		foreach(AudioData a in audioList)
		{
			// Matching is by clip name, so two distinct clips with the same name block each other.
			if (a.clip != null && a.clip.name == clip.name)
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Appends by copying into an array one slot longer; the start time is what CheckAudioList
	/// later ages out.
	/// </summary>
	private static void AddAudio(AudioClip clip)
	{
		// create audio data
		AudioData ad = new AudioData();
		ad.clip = clip;
		ad.startTime = Time.time;
		
		// check if audio list is created
		if (audioList == null)			
			audioList = new AudioData[] {ad};
		else
		{
			// create new list
			AudioData[] newList = new AudioData[audioList.Length + 1];
			
			// copy values
			audioList.CopyTo(newList, 0);
			
			// reinsert audio clip
			newList[newList.Length -1] = ad;
			
			// replace arrays
			audioList = newList;
		}		
	}
	
	private bool isFree()
	{
		return free;
	}	
	
	public bool flipped()
	{
		return isFlipped;	
	}
	
	/// <summary>
	/// Toggles isFlipped alongside the transform change, so flipped() tracks calls made through
	/// this method only.
	/// </summary>
	public void flip()
	{
		flip(gameObject);
		isFlipped = !isFlipped;
	}
	
	/// <summary>
	/// Negating z and then turning 180 degrees about local up mirrors only x: a local point (x,y,z)
	/// ends at (-x,y,z). A second call restores the original.
	/// </summary>
	public static void flip(GameObject obj)
	{
		Vector3 scale = obj.transform.localScale;
		obj.transform.localScale = new Vector3(scale.x, scale.y, -scale.z);
		obj.transform.Rotate(Vector3.up, 180);		
	}
	
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so any index from 0 to Length-1 can
	/// be chosen.
	/// </summary>
	public void playAudio(AudioClip[] clips)
	{		
		playAudio(clips[Random.Range(0,clips.Length)]);		
	}
	
	public void playAudio(string clipName)
	{
		AudioClip clip = Resources.Load(clipName) as AudioClip;
		if (clip != null)
			playAudio(clip);
	}
	
	/// <summary>
	/// Fetches or adds the component once, then returns the cached one.
	/// </summary>
	protected AudioSource GetAudioSource()
	{
		if (ca == null)
			ca = GetAudioSource(gameObject);

		return ca;
	}
	
	public static AudioSource GetAudioSource(GameObject obj)
	{
		// check audio source
		AudioSource a = obj.GetComponent<AudioSource>();
		if (a == null)
		{
			a = obj.AddComponent<AudioSource>();
			// Turned off so a freshly added source stays silent until Play is called.
			a.playOnAwake = false;
		}
		
		return a;
	}
	
	/// <summary>
	/// Assigns the clip to the shared source, then defers to playAudio() for the mute and
	/// recent-clip checks.
	/// </summary>
	public void playAudio(AudioClip clip)
	{
		// chek audio mute
		if (clip != null && !mute)
		{
			GetAudioSource().clip = clip;			
			playAudio();
		}		
	}
	
	/// <summary>
	/// A clip already started by any ObjBase in the last 0.25 seconds is skipped, so overlapping
	/// requests produce one sound.
	/// </summary>
	public void playAudio()
	{		
		// checck audio mute
		if (GetAudioSource() != null && !mute && !HasAudio(GetAudioSource().clip))
		{
			// add auido clip
			AddAudio(GetAudioSource().clip);
			
			// set audio properties			
			GetAudioSource().dopplerLevel = 0;
			// Zero doppler, linear rolloff and a huge maxDistance keep the volume practically
			// independent of listener distance.
			GetAudioSource().rolloffMode = AudioRolloffMode.Linear;
			GetAudioSource().maxDistance = 10000000000;
			
			// play audio clip
			GetAudioSource().Play();
		}											
	}
	
	/// <summary>
	/// Static form for any object; it records the clip before playing, just like the instance
	/// version.
	/// </summary>
	public static void playAudio(GameObject obj, AudioClip clip)
	{
		AudioSource a = GetAudioSource(obj);		
		if (a != null && !mute && !HasAudio(clip))
		{
			AddAudio(clip);
			a.clip = clip;
			a.dopplerLevel = 0;
			a.rolloffMode = AudioRolloffMode.Linear;
			a.maxDistance = 10000000000;
			a.Play();
		}		
	}
	
	/// <summary>
	/// Calls MessageManager on this object's components and its ancestors; none needs to exist to
	/// receive it.
	/// </summary>
	public void SendMessage(string message)
	{		
		// chek message length
		if (message != null && message.Length > 0)
			SendMessageUpwards("MessageManager", message, SendMessageOptions.DontRequireReceiver);
	}
		
	public GameObject[] findWithNameDeepSet(string findName)
	{
		return findWithNameDeepSet(gameObject, findName);
	}
	
	/// <summary>
	/// Returns null rather than an empty array when nothing matches.
	/// </summary>
	public static GameObject[] findWithNameDeepSet(GameObject objParent, string findName)
	{
		GameObject[] objs = null;
		ArrayList arr = findWithNameDeepArray(objParent, findName);
		if (arr != null && arr.Count > 0)
		{
			objs = new GameObject[arr.Count];
			
			for (int i = 0; i < arr.Count; i++)
			{
				objs[i] = (GameObject)arr[i];
			}
		}
		
		return objs;
	}

	/// <summary>
	/// Depth-first search of descendants only; objParent itself is not tested. When a child
	/// matches, its own subtree is not searched, so nested objects with the same name are not
	/// returned.
	/// </summary>
	private static ArrayList findWithNameDeepArray(GameObject objParent, string findName)
	{
		// CREATE ARRAY LIST
		ArrayList objs = new ArrayList();
		
		// INTERA OS FILHOS
		for (int i = 0; i < objParent.transform.childCount; i++)
		{			
			// CAPTURA O FILHO
			GameObject child = objParent.transform.GetChild(i).gameObject;
			
			// CONFERE O NOME
			if (child.name == findName)			
				objs.Add(child);				
			else
			{
				// PROCURA NOS FILHOS
				ArrayList temp = findWithNameDeepArray(child, findName);
				
				// APPENDA A ARRAY LIST
				if (temp != null && temp.Count > 0)
				{
					for (int j = 0; j < temp.Count; j++)
					{
						objs.Add(temp[j]);
					}					
				}					
			}			
		}
		
		// RETORNA
		return objs;
		
	}

	
	public GameObject findWithNameDeep(string findName)
	{
		return findWithNameDeep(gameObject, findName);
	}

	
	// PROCURA RECURSIVA EM QUALQUER NIVEL
	public static GameObject findWithNameDeep(GameObject objParent, string findName)
	{
		GameObject obj = null;
		
		// The loop stops at the first hit, giving the first match in child order, depth-first. A
		// matching child's descendants are not searched.
		for (int i = 0; i < objParent.transform.childCount && obj == null; i++)
		{
			GameObject child = objParent.transform.GetChild(i).gameObject;
			if (child.name == findName)
			{
				obj = child;
			}
			else
			{
				obj = findWithNameDeep(child, findName);
			}
		}
		
		return obj;				
	}
	
	/// <summary>
	/// Tests the node before its children, so the given transform itself can be returned.
	/// </summary>
	public static Transform findSingleWithTag(Transform objTransform, string tag)
	{		
		// check tag
		if (objTransform.tag == tag)
			return objTransform;
		
		// check child
		for (int i=0; i < objTransform.childCount; i++)
		{
			Transform child = findSingleWithTag(objTransform.GetChild(i), tag);
			if (child != null)
				return child;
		}
		
		// not found
		return null;
	}

	/// <summary>
	/// Gathers obj and all matching descendants in pre-order; returns null, not an empty list, when
	/// none match.
	/// </summary>
	public static List<GameObject> findWithTagList(GameObject obj, string tag)
	{
		List<GameObject> objs = null;
		
		// check object tag
		if (obj.tag == tag)
		{
			// create list
			objs = new List<GameObject>();
			objs.Add(obj);
		}
		
		// check object childs
		for (int i=0; i < obj.transform.childCount; i++)
		{
			List<GameObject> child = findWithTagList(obj.transform.GetChild(i).gameObject, tag);
			if (child != null)
			{
				// The first non-null child list is adopted as the result and later ones are
				// appended to it.
				if (objs == null)
					objs = child;
				else
					objs.AddRange(child);
			}

		}
		
		return objs;
	}
	
	protected virtual void OnPause(bool pause) {}
	
	protected virtual void CatchMessage(string message) { }
	
	protected virtual void onFreeze() {}
	protected virtual void onUnfreeze() {}
	
	
	// FREEZE
	public void freeze()
	{		
		// ignore object ?
		if (!ignoreFreeze)
		{
			// FREEZE
			frozen = true;
			
			// call event
			onFreeze();
			
			// CHECK CHILDS
			if (transform.childCount > 0)
			{
				// LOOP CHILDS
				for (int i = 0; i < transform.childCount; i++)
				{
					// GET CHILD
					GameObject child = transform.GetChild(i).gameObject;					
					if (child != null)
					{
						// CHECK COMPONENTS								
						ObjBase[] ts = child.GetComponents<ObjBase>();
						// Only direct children carrying ObjBase are frozen here, and each recurses
						// on its own children. A child without ObjBase ends the chain for its
						// subtree.
						if (ts != null && ts.Length > 0)
						{
							foreach(ObjBase t in ts)
								t.freeze();
						}																
					}						
				}
			}
		}								
	}
	
	// UNFREEZE
	public void unfreeze()
	{
		// ignore object ?
		if (!ignoreFreeze)
		{
			// FREEZE
			frozen = false;
		
			// call event
			onUnfreeze();
						
			// CHECK CHILDS
			if (transform.childCount > 0)
			{
				// LOOP CHILDS
				for (int i = 0; i < transform.childCount; i++)
				{
					// Mirrors freeze: onUnfreeze fires before the children are processed.
					GameObject child = transform.GetChild(i).gameObject;			
					ObjBase[] ts = child.GetComponents<ObjBase>();
					if (ts != null && ts.Length > 0)
					{
						foreach(ObjBase t in ts)
							t.unfreeze();
					}					
				}
			}			
		}		
	}

	/// <summary>
	/// Pairs arguments as key, value, key, value; an odd count logs an error and returns null. A
	/// repeated key makes Hashtable.Add throw.
	/// </summary>
	public static Hashtable Hash(params object[] args) 
	{  
		var hashTable = new Hashtable(args.Length/2);  
		if (args.Length % 2 != 0) 
		{    
			Debug.LogError("Error: Hash requires an even number of arguments!");   
			return null;
		}
		else 
		{    
			// Example: Hash("a",1,"b",2) adds a→1 and b→2.
			for (int i = 0; i < args.Length-1; i+=2)     
				hashTable.Add(args[i], args[i+1]);      
			
			return hashTable;  
		}
	}
	
	/// <summary>
	/// Builds the reversed string one char at a time.
	/// </summary>
	private static string invertString(string str)
	{
		string r = string.Empty;
		for (int i=0; i<str.Length; i++)
			r += str[str.Length - i - 1];
		
		return r;
	}
	
	/// <summary>
	/// Groups digits in threes by reversing, inserting a space before every third char from the
	/// right, then reversing back. Example: 1234567 becomes "1 234 567" followed by a trailing
	/// space.
	/// </summary>
	public static string intToString(int n)
	{
		string r = null;
		
		// inverte numero
		string v = n.ToString();
		v = invertString(v);
		
		for (int i=0; i<v.Length; i++)
		{		
			// This is i mod 3, so spaces land at i=0, 3, 6 of the reversed digits.
			if (i - Mathf.FloorToInt(i / 3) * 3 == 0)
				r += " ";
			
			r += v[i];
		}

		r = invertString(r);
		return r;
	}
	
	/// <summary>
	/// With a BoxCollider only x and y are compared, against half the collider size around the
	/// world position plus the collider center. Without one, it casts a ray from the main camera
	/// and tests whether this object is the first hit.
	/// </summary>
	public bool PointInRange(Vector3 pos)
	{
		BoxCollider col = GetComponent<BoxCollider>();
		if (col != null)
		{
			// Example: position (0,0), center (1,0), size (4,2) makes the pivot x=1. A point at
			// (2.5,0.8) is 1.5 ≤ 2 away on x and 0.8 ≤ 1 on y, so the result is true.
			Vector3 pivo = transform.position + col.center;
			float xDist = Mathf.Abs(pos.x - pivo.x);
			if (xDist <= col.size.x / 2.0f)
			{
				float yDist = Mathf.Abs(pos.y - pivo.y);
				if (yDist <= col.size.y / 2.0f)
					return true;
			}
			return false;		
		}
		else
		{
			// Projects pos to screen space and back into a ray, so the test follows what the
			// camera sees at that point.
			Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(pos));
			RaycastHit hit;
			Physics.Raycast(ray, out hit);
			if (hit.collider != null && hit.collider.gameObject.GetInstanceID() == gameObject.GetInstanceID())
				return true;				
		}
		
		return false;		
	}
	
	public static float GetAlpha(GameObject obj)
	{
		Renderer renderer = obj.GetComponent<Renderer>();
		if (renderer != null && renderer.material != null)
			return renderer.material.color.a;
		
		// Verifica filhos
		if (obj.transform.childCount > 0)
		{
			for (int i=0; i < obj.transform.childCount; i++)
				return GetAlpha(obj.transform.GetChild(i).gameObject);
		}		
		
		return 1;
	}
	
	public float GetAlpha()
	{	
		if (gameObject != null)
			return GetAlpha(gameObject);
		
		return 0;
	}
	
	/// <summary>
	/// Sets alpha on this renderer and on every descendant; objects without a Renderer are passed
	/// through to their children.
	/// </summary>
	public static void SetAlpha(GameObject obj, float a)
	{
		if (obj != null)
		{
			Renderer renderer = obj.GetComponent<Renderer>();
			if (renderer != null && renderer.material != null)
			{
				Color c = renderer.material.color;
				c.a = a;
				renderer.material.color = c;
			}									
			
			// Verifica filhos
			if (obj.transform.childCount > 0)
			{
				for (int i=0; i < obj.transform.childCount; i++)
					SetAlpha(obj.transform.GetChild(i).gameObject, a);
			}
		}						
	}
	
	public void SetAlpha(float a)
	{
		SetAlpha(gameObject, a);
	}
	
	public void RedrawSprite()
	{
		RedrawSprite(gameObject);
	}
	
	/// <summary>
	/// SpriteTextureMap2D takes priority; Sprite2D is redrawn only when the first is absent. All
	/// descendants are then redrawn too.
	/// </summary>
	public void RedrawSprite(GameObject obj)
	{
		// verifica sprite textura map 2d
		SpriteTextureMap2D tm = obj.GetComponent<SpriteTextureMap2D>();
		if (tm != null)
			tm.Redraw();
		else
		{
			// verifica sprite padrao
			Sprite2D s2 = obj.GetComponent<Sprite2D>();
			if (s2 != null)
				s2.Redraw();						
		}
		
		// verifica filhos
		if (obj.transform.childCount > 0)
		{
			for (int i=0; i < obj.transform.childCount; i++)
				RedrawSprite(obj.transform.GetChild(i).gameObject);
		}		
	}
	
	
	private AnimationData getAnimData(ref AnimationClip[] clips)
	{
		if (animDataList != null)
		{
			foreach(AnimationData animData in animDataList)
			{
				// Compares array references, so a new array holding the same clips gets its own
				// entry and Randomizer.
				if (clips == animData.clips)
					return animData;
			}
		}		
		
		return null;
	}
	
	/// <summary>
	/// Reusing the same array keeps one Randomizer across calls, which chooses the index into clips
	/// for each play.
	/// </summary>
	public void playAnimation(ref AnimationClip[] clips)
	{
		// verifica lista
		Randomizer rnd = null;
		
		if (animDataList != null)
		{
			// verifica se a animação é conhecida
			AnimationData animData = getAnimData(ref clips);			
			if (animData != null)
			{
				rnd = animData.rnd;
			}
			else
			{
				// cira randomico
				rnd = new Randomizer(clips.Length);
								
				// cria anim data
				animData = new AnimationData();
				// The new entry is appended by growing the array by one, as AddAudio does.
				animData.clips = clips;
				animData.rnd = rnd;
								
				// cria lista
				AnimationData[] list = new AnimationData[animDataList.Length + 1];
				animDataList.CopyTo(list, 0);
				list[list.Length - 1] = animData;
				animDataList = list;
			}			
		}
		else
		{
			// cira randomico
			rnd = new Randomizer(clips.Length);
			
			// cria lista de animações
			animDataList = new AnimationData[] { new AnimationData() { clips = clips, rnd = rnd } };						
		}
		
		// pega o animation clip
		AnimationClip clip = clips[rnd.GetRandom()];
		
		// toca animação
		Animation anim = GetComponent<Animation>();
		// Adds an Animation component on demand so callers need no setup.
		if (anim == null)
			anim = gameObject.AddComponent<Animation>();
			
		PlayAnimation(anim, clip);
	}
	
	public void playAnimation(AnimationClip clip)
	{
		// toca animação
		Animation anim = GetComponent<Animation>();
		if (anim == null)
			anim = gameObject.AddComponent<Animation>();
			
		PlayAnimation(anim, clip);		
	}
	
	public int getChildCount()
	{
		return GetChildCount(gameObject);
	}

	public static List<GameObject> GetChildsList(GameObject objParent)
	{
		List<GameObject> childs = null;
		
		// verifica objeto filho
		if (objParent.transform.childCount > 0)
		{
			childs = new List<GameObject>();
			for (int i=0; i < objParent.transform.childCount; i++)
				childs.Add(objParent.transform.GetChild(i).gameObject);
		}
		
		// retorna lista
		return childs;
	}
	
	public List<GameObject> GetChildsList()
	{
		return GetChildsList(gameObject);
	}

	public GameObject[] GetChilds()
	{
		List<GameObject> childList = GetChildsList();
		if (childList != null)
			return childList.ToArray();
		
		return null;
	}	
	
	public void delete()
	{
		Delete(gameObject);
	}
	
	/// <summary>
	/// Depth-first from the bottom up: descendants are destroyed before the object itself.
	/// </summary>
	private static void deleteObj(GameObject gameObj)
	{
		// check childs
		for (int i=gameObj.transform.childCount - 1; i >= 0; i--)
		{
			// get child
			GameObject child = gameObj.transform.GetChild(i).gameObject;
			// Children are walked from the last index down because DestroyImmediate detaches each
			// one at once, shifting later indices.
			deleteObj(child);
		}
		// delete
		MeshFilter m = gameObj.GetComponent<MeshFilter>();
		if (m != null)
		{
			if (m.mesh != null)
			{
				// The mesh is cleared before it is destroyed so its data is released right away.
				m.mesh.Clear();
				DestroyImmediate(m.mesh);
			}
			
			if (m.sharedMesh != null)
			{
				m.sharedMesh.Clear();
				DestroyImmediate(m.sharedMesh);
			}
		}
		
		// destroy gameobject
		DestroyImmediate(gameObj);
		if (m != null)
			DestroyImmediate(m);
		
	}
		
	public static void Delete(GameObject obj)
	{		
		if (obj != null)
			deleteObj(obj);		
	}
		
	protected void Delete()
	{
		Delete(gameObject);	
	}
	
	/// <summary>
	/// Counts every descendant, not only direct children. Example: two children, one of which has
	/// three of its own, gives 2 + 3 = 5.
	/// </summary>
	public static int GetChildCount(GameObject obj)
	{
		// verifica objeto
		if (obj == null)
			return 0;
		
		// inicia
		int count = obj.transform.childCount;
		
		// loop child
		for (int i=0; i < obj.transform.childCount; i++)
		{
			count += GetChildCount(obj.transform.GetChild(i).gameObject);
		}
				
		return count;
	}

	/// <summary>
	/// Finds the first descendant named containerName and lists its direct children; null if it is
	/// missing or empty.
	/// </summary>
	public static List<GameObject> GetChildsList(GameObject parentObj, string containerName)
	{
		GameObject obj = findWithNameDeep(parentObj, containerName);
		if (obj != null && obj.transform.childCount > 0)
		{
			List<GameObject> childs = new List<GameObject>();
			for (int i=0; i < obj.transform.childCount; i++)
				childs.Add(obj.transform.GetChild(i).gameObject);			
			
			return childs;
		}
		
		return null;
	}
	
	public static GameObject[] GetChilds(GameObject parentObj)
	{
		List<GameObject> childList = GetChildsList(parentObj);
		if (childList != null)
			return childList.ToArray();
		
		return null;
	}
	
	public static GameObject[] GetChilds(GameObject parentObj, string containerName)
	{
		List<GameObject> childList = GetChildsList(parentObj, containerName);
		if (childList != null)
			return childList.ToArray();
		
		return null;
	}
	
	// definie uma animação
	public static void SetAnimation(Animation anime, AnimationClip clip)
	{
		if (anime != null && clip != null)
		{
			// Clips are registered and looked up by name, so a second clip with an existing name
			// resolves to the one registered first.
			if (anime.GetClip(clip.name) == null)
				anime.AddClip(clip, clip.name);
			
			anime.clip = anime.GetClip(clip.name);								
		}
	}
	
	// toca uma animação dentro de uma duração
	public static void PlayAnimation(Animation anime, AnimationClip clip, float duration)
	{
		// A positive duration stretches the clip to fit it: a 2 s clip with duration 0.5 plays at
		// speed 4. Otherwise the current speed is kept.
		if (anime != null && clip != null)
		{
			// verifica se a animacao ja foi registrada
			if (anime.GetClip(clip.name) == null)
				anime.AddClip(clip, clip.name);
						
			// ajusta a animacao
			anime.clip = anime.GetClip(clip.name);
			
			// ajusta a velocidade da animação
			if (duration > 0)			
				SetAnimationSpeed(anime, anime.clip.length / duration);
			
			// toca animação
			anime.Play();
		}		
	}
	
	/// <summary>
	/// A duration of -1 skips the speed change.
	/// </summary>
	public static void PlayAnimation(Animation anime, AnimationClip clip)
	{
		PlayAnimation(anime, clip, -1);
	}
	
	
	// ajusta a velocidade da animacao atual
	public static void SetAnimationSpeed(Animation anime, float speed)
	{
		// Only affects the clip currently set on the component, which PlayAnimation sets just
		// before.
		if (anime != null && anime.clip != null)
		{	
		 	// The state is looked up by clip name, matching how PlayAnimation registers clips.
		 	AnimationState state = anime[anime.clip.name];
		 	if (state != null)
		 		state.speed = speed;
		}
	}
	
	/// <summary>
	/// Tests objParent first, then searches depth-first, stopping at the first match.
	/// </summary>
	public static GameObject findObjectById(GameObject objParent, int id)
	{
		if (objParent.GetInstanceID() == id)
			return objParent;
		
		GameObject obj = null;
		if (objParent.transform.childCount > 0)
		{
			for (int i=0; i < objParent.transform.childCount && obj == null; i++)
				obj = findObjectById(objParent.transform.GetChild(i).gameObject, id);
		}
		
		return obj;
	}
	
	/// <summary>
	/// Checks only the listed objects, not their children; null entries are skipped.
	/// </summary>
	public static GameObject findObjectById(GameObject[] objs, int id)
	{
		if (objs != null)
		{
			foreach(GameObject obj in objs)
			{
				if (obj != null && obj.GetInstanceID() == id)
					return obj;
			}			
		}
		
		return null;
	}
	
	/// <summary>
	/// Every element is cast to GameObject, so the list must hold only GameObjects or nulls.
	/// </summary>
	public static GameObject findObjectById(ArrayList objs, int id)
	{
		if (objs != null && objs.Count > 0)
		{
			for (int i=0; i < objs.Count; i++)
			{
				GameObject obj = (GameObject)objs[i];
				if (obj != null && obj.GetInstanceID() == id)
					return obj;
			}
		}
		
		return null;
	}	
}
