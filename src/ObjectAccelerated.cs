using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ObjectAccelerated : TouchObject
{
	public bool startOnAwake = true;	
	public Vector2 maxVelocity = Vector2.zero;	
	
	/// <summary>
	/// Local y between yFrom and yTo maps linearly to scale between scaleFrom and scaleTo; outside
	/// that range the scale extrapolates.
	/// </summary>
	public float yFrom = -384;
	public float yTo = 384;
	public float scaleFrom = 1;
	public float scaleTo = 0.5f;
	public Vector2 precision = Vector2.zero;
	public AudioClip[] audioMove;
	public bool loopAudioMove;
	public string messageToStart;
	public string onOutOfScreenMessage;
	public bool syncAnimation;
	public bool flipToDirection;
	
	// variaveis privadas
	private bool outOfScreen;
	private ObjectAnimator anim;
	private float animSpeed;
	private int currDir = 1;
	private float startDirX = 1;
	
	private Vector3 accelerationBase = Vector3.zero;
	/// <summary>
	/// NULL_VECTOR2 marks that no drag is in progress.
	/// </summary>
	private Vector2 lastTouchPoint = TouchObject.NULL_VECTOR2;
	private Vector3 lastRigidSpeed = Vector3.zero;
	
	private Randomizer audioMoveRandom;
	
	private bool started;

	
	// METODOS PRIVADOS	
	void Start()
	{
		// verifica start on awake
		if (startOnAwake)
			started = true;
		
		// recupera direcao inicial
		if (transform.localScale.x < 0)
			startDirX = -1;
		
		if (syncAnimation)
		{
			anim = gameObject.GetComponent<ObjectAnimator>();
			if (anim == null)
				anim = gameObject.AddComponent<ObjectAnimator>();
			
			animSpeed = anim.getSpeed() * anim.speedRate;
			anim.startPlay();
		}					
				
		// aceleracao base
		accelerationBase = Input.acceleration;
		
		// desabilita gravidade
		GetComponent<Rigidbody>().useGravity = false;		
		Accelerate(Vector3.zero);
	}

	protected override void Update_This()
	{		
		if (!frozen && started)
		{
			// verifica aceleracao
			Vector3 a = Input.acceleration;
			// Touch dragging applies only when the accelerometer reads exactly zero, such as on
			// devices without one.
			if (a.magnitude == 0)
			{				
				// verifica clique
				if (isGlobalTouch()  && getTouchPointScreen() != NULL_VECTOR2)
				{
					// recupera ponto anterior de clique
					Vector2 touchPoint = getTouchPointScreen();
					if (lastTouchPoint != NULL_VECTOR2)
					{
						// calcula vertor do movimento
						Vector2 move = touchPoint - lastTouchPoint;
						// The drag delta is divided by half the screen size, so dragging from the
						// center to an edge gives 1.
						move.x /= Screen.width / 2f;
						move.y /= Screen.height / 2f;
						
						a = screenToWorld3(move);
					}
					else
					{
						//first hit, setup point
						lastTouchPoint = touchPoint;
					}
				}
				else
				{
					lastTouchPoint = NULL_VECTOR2;
					a = Vector3.zero;
				}
			}
			
			Accelerate(a);		
			UpdateAudio();
		}
	}
	
	private void Accelerate(Vector3 a)
	{		
		// ajusta aceleracao
		a.y -= accelerationBase.y;
		
		// ajusta aceleracao no eixo y		
		float tUp = 1 - accelerationBase.y;
		float tDown = -1 -  accelerationBase.y;
		
		// Divides by the smaller headroom to the ±1 tilt range around the neutral y. Example: base
		// y 0.5 gives limits 0.5 and -1.5, so the divisor is 0.5.
		float tLimit = Mathf.Min(Mathf.Abs(tUp), Mathf.Abs(tDown));						
		a.y /= tLimit;
		
		if (a.y != 0)
			a.y = Mathf.Min(1, Mathf.Abs(a.y)) * Mathf.Abs(a.y) / a.y;
				
		// verifica precisao
		if (Mathf.Abs(a.x) < precision.x)
			a.x = 0;
		if (Mathf.Abs(a.y) < precision.y)
			a.y = 0;		
			
		// cria velocidade da aceleracao
		Vector3 velocity = a;
		velocity.x *= maxVelocity.x;
		velocity.y *= maxVelocity.y;
		velocity.z = 0;		
		
		// adiciona velocidade ao rigid body
		GetComponent<Rigidbody>().velocity = velocity;
		
		// verifica direcao
		int dir = 0;
		if (GetComponent<Rigidbody>().velocity.x > 0)
			dir = 1;
		if (GetComponent<Rigidbody>().velocity.x < 0)
			dir = -1;
		// When x velocity is zero the last direction is kept, so the object does not flip back
		// when it stops.
		if (dir != 0)
			currDir = dir;		
		
		// atualiza scale
		UpdateScale(currDir);			
		
		// atualiza animacao
		if (syncAnimation && maxVelocity != Vector2.zero)
			SyncAnimation(GetComponent<Rigidbody>().velocity.magnitude / maxVelocity.magnitude);
		
		// veridica fora da tela
		checkOutOfScreen();
	}
	
	private void UpdateAudio()
	{
		bool changed = directionChanged();
		
		// verifica os sons
		if (audioMove != null && audioMove.Length > 0)
		{
			// verifica se o audio foi parado
			if (GetComponent<AudioSource>() == null || !GetComponent<AudioSource>().isPlaying)
			{
				// cria os ramdomico
				if (audioMoveRandom == null)
					audioMoveRandom = new Randomizer(0, audioMove.Length-1);
				
				// verifica se o audio eh para ser repetido ou mudou a direcao
				if (loopAudioMove || changed)
					playAudioClip(audioMove[audioMoveRandom.GetRandom()]);				
			}			
		}		
	}

	// verifica se mudou a direcao	
	private bool directionChanged()
	{
		bool changed = false;
		
		// verifica a velocidade em X
		if (GetComponent<Rigidbody>().velocity.x > 0 && lastRigidSpeed.x <= 0)
			changed = true;
		if (GetComponent<Rigidbody>().velocity.x < 0 && lastRigidSpeed.x >= 0)
			changed = true;
		
		// verifica a velocidade em Y
		if (GetComponent<Rigidbody>().velocity.y > 0 && lastRigidSpeed.y <= 0)
			changed = true;
		if (GetComponent<Rigidbody>().velocity.y < 0 && lastRigidSpeed.y >= 0)
			changed = true;
		
		// atualiza a ultita velocidade
		lastRigidSpeed = GetComponent<Rigidbody>().velocity;
		
		return changed;
	}
	
	private void UpdateScale(int dir)
	{
		Vector3 newScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
		
		// verifica o tamanho
		if (yFrom != yTo)
		{
			// calcula posicao
			float distY = transform.localPosition.y - yFrom;
			
			// calcula percentual
			float percY = distY / (yTo - yFrom);
			
			// calcula escala
			float scale = scaleFrom + (scaleTo - scaleFrom) * percY;
			newScale = Vector3.one * scale;
		}		
						
		// ajusta direcao
		if (!flipToDirection) dir = 1;
		// startDirX keeps the mirroring the object had at start; with flipToDirection off only
		// that start mirroring applies.
		newScale.x *= dir * startDirX;
		
		// atualiza scale
		transform.localScale = newScale;
	}
	
	// sincroniza animacao	
	private void SyncAnimation(float rate)
	{		
		anim.setSpeed(animSpeed * rate);
	}
	
	private void checkOutOfScreen()
	{
		// recupera posicao
		Vector3 pos = transform.localPosition;
		
		// recupera tamanho da tela
		float xLimit = screenToWorldX(Screen.width / 2f);
		float yLimit = screenToWorldY(Screen.height / 2f);
				
		// verifica estouro da tela
		if (pos.x > xLimit || pos.x < -xLimit || pos.y > yLimit || pos.y < -yLimit)
		{
			// The message is sent once; outOfScreen is never reset here, so coming back and
			// leaving again sends nothing.
			if (!outOfScreen)
				SendMessage(onOutOfScreenMessage);
			
			// guarda estado
			outOfScreen = true;
		}		
	}

	protected override void CatchMessage (string message)
	{
		// verifica mensagem
		if (!started && message == messageToStart)
			started = true;
	}
}
