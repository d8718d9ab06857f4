using UnityEngine;

[RequireComponent (typeof (SpriteTextureMap2D))]
public class AnimatedSprite : TouchObject {

	/// <summary>
	/// Frame sprites are named cadersName followed by the frame number and ".png".
	/// </summary>
	public string cadersName = "none";
	public int firstCader = 1;
	public int lastCader = 2;
	public float caderDelay = 0.1f;
	public float lastCaderDelay = 0.1f;
	public string onLoopMessage; // сообщить после полного цикла
	public string startMessage;
	public string [] messagesToStart;
	public string messageToReset; // возврат к первому фрейму
	public string messageToStop;
	public string [] messagesToStop;

	public bool startOnAwake = false;
	public bool frontAndBack = true; // true - без цикла (вперед-назад); false - с циклом без обратного прохода.
	public bool loop = false;
	public float loopDelay = 0;
	public bool switchOnTap = false; // переключает фрейм при каждом клике

	private SpriteTextureMap2D spr;
	/// <summary>
	/// The frame that waits lastCaderDelay instead of caderDelay; below 0 it becomes lastCader in
	/// Start.
	/// </summary>
	public int topCader = -1; // "то, над чем стоит повторить" // последний кадр для кроме lastCaderDelay будет заменен на topCader, если он указан
	private int currCader = -1;
	private float lastCaderTime;
	private int dir = 0; // 0 - нет переключения фреймов; 1 - вперед; -1 - назад. 
	private bool isLoopDelay; // переход ко второму кругу
	private bool goLoop; // отправить сообщение при возвращении на первый фрейм

	// Use this for initialization
	void Start () {
		onTapMessageOn = false;
		currCader = firstCader;
		if (topCader < 0)
			topCader = lastCader;
		spr = gameObject.GetComponent<SpriteTextureMap2D> ();
		if (startOnAwake)
			dir = 1;
		if (switchOnTap) {
			// In tap mode the delays are set very large and Update_This skips stepping, so frames
			// change only on taps.
			caderDelay = 10000000;
			loopDelay = 10000000;
			lastCaderDelay = 10000000;
		}
		updateCader ();
	}


	protected override void Update_This () {
		if (dir != 0 && !switchOnTap) {
			float deltaTime = Time.time - lastCaderTime;
			float delay = caderDelay;
			if (currCader == topCader)
				delay = lastCaderDelay;
			if (currCader == firstCader && isLoopDelay)
				delay = loopDelay;
			// The first frame waits loopDelay only on the first step after a loop restart.
			if (deltaTime >= delay || switchOnTap)
				switchCader ();
		}
	}

	void switchCader () {
		// A forward loop steps from the last frame straight back to the first, with no reverse pass.
		isLoopDelay = currCader == lastCader && !frontAndBack && loop;
		lastCaderTime = Time.time;
		// The frame is kept between firstCader and lastCader.
		currCader = isLoopDelay ? firstCader : Mathf.Min (lastCader, Mathf.Max (firstCader, currCader + dir));
		// The loop message goes out one step after the end is reached, when the next frame shows.
		if (goLoop) {
			if (onLoopMessage != null)
				SendMessage (onLoopMessage);
			goLoop = false;
		}
		if (currCader == lastCader) {
			if (frontAndBack) {
				dir = -1;
			}
			else {
				if (!loop)
					dir = 0;
				goLoop = true;
			}
		}
		if (currCader == firstCader && dir < 0 ) {
			if (loop) {
				dir = 1;
				isLoopDelay = true;
			}
			else
				dir = 0;
		}
		updateCader ();
		// A reverse pass that has reached the first frame stops once that frame has been drawn.
		if (dir < 0 && currCader == firstCader && !loop)
			dir = 0;
	}

	void updateCader () {
		spr.setPictureName (cadersName + currCader.ToString () + ".png");
	}

	protected override void onTapAction() {
		SendMessage(onTapMessage);
		Play ();
		if (switchOnTap)
			switchCader ();
	}

	public void Stop () {
		dir = 0;
		currCader = firstCader;
		updateCader ();
	}

	public void Play () {
		// Play restarts from the first frame only when stopped; a call during playback changes
		// nothing.
		if (dir == 0) {
			dir = 1;
			currCader = firstCader;
		}
	}

	public bool isPlaying () {
		bool playing = false;
		if (dir != 0)
			playing = true;
		return playing;
	}

	protected override void CatchMessage (string message) {
		bool startMessages = false;
		if (messagesToStart != null && messagesToStart.Length > 0)
			foreach (string msg in messagesToStart)
				if (message == msg)
					startMessages = true;
		if (message == startMessage || startMessages) {
			activateOnTap ();
		}
		if (message == messageToReset) {
			currCader = firstCader;
			updateCader ();
		}
		bool stopMessages = false;
		if (messagesToStop != null && messagesToStop.Length > 0)
			foreach (string msg in messagesToStop)
				if (msg == message) {
					stopMessages = true;
				}
		// Stopping resets to the first frame as well as halting; a reset message alone changes the
		// frame but keeps it playing.
		if (stopMessages || message == messageToStop) {
			currCader = firstCader;
			updateCader ();
			dir = 0;
		}

	}
}
