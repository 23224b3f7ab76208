/*
 * Drives the bouncing ball. Each collision while the game is started cancels its velocity and
 * pushes it up, plays hit effects, may leave a blot on a safe part, and ends the game on a death
 * part or the last block. Update measures how far the ball has fallen since its last bounce. Past
 * flyDistanceStartRed the ball becomes immortal and shifts from its basic color toward red, and an
 * immortal hit throws the struck block instead of losing. FixedUpdate caps speed, and Reset and
 * SecondChanceWasActivated make the ball playable again.
 */
using UnityEngine;

public class HelixBall : MonoBehaviour
{
    public static HelixBall Instance;


    #region //jump

    public float forceUp;

    #endregion
    #region //collider
    private Rigidbody rb;

    /// <summary>
    /// Cleared in each FixedUpdate, so only the first collision in a physics step bounces the ball.
    /// </summary>
    private bool isWasCollideInThisFrame;

    #endregion
    #region //flyDistance
    /// <summary>
    /// Zero means no height has been recorded yet; flyDistance adds up only downward movement since
    /// the last bounce.
    /// </summary>
    public float oldY;
    public float flyDistance;
    public float flyDistanceStartRed;
    public float flyDistanceEndRed;
    #endregion
    #region //Color
    [Header("Color")]
    public Color basicColor;
    Color curColor;
    public Gradient grad;
    public Material defaultMaterial;
    #endregion
    #region //Imortal
    [Header("Imorrtal")]
    public bool isImmortal;
    #endregion
    #region //Effect

    [Header("Effect")]
    public ParticleSystem particleHit;
    ParticleSystem.MainModule _main_particleHit;

    public TweenScale tweenScale;
    //Blot
    public GameObject blotPrefab;

    #endregion
    #region //ParticleFly
    [Header("Particle Fly")]
    public ParticleSystem particleFly;
    ParticleSystem.MainModule _main_particleFly;
    public float pf_startSize;
    public float pf_endSize;

    #endregion
    HelixGame helixGame;
    float tempFloat;

    #region Vibrate
    [Header("Hit Vibrate")]
    public bool isNeedVibrateOnHit;

    #endregion

    #region Reset

    Vector3 startPosition;
    #endregion

    #region MaxVelocity

    [Header("Max Velocity")]
    public float maxVelocityMagnitude;

    /// <summary>
    /// Square of maxVelocityMagnitude, set in Start and compared with sqrMagnitude to avoid a
    /// square root; for example, 10 gives 100.
    /// </summary>
    public float maxVelocitySQRMagnitude;
    #endregion

    #region Sound

    [Header("Sound")]
    public AudioSource soundHit;
    #endregion

    #region SpawnBlots
    /// <summary>
    /// False while the ball overlaps a Blot-tagged trigger, so hits there add no further blot.
    /// </summary>
    bool canSpawnBlot = true;
    #endregion

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        rb = GetComponent<Rigidbody>();

        //Particle
        _main_particleFly = particleFly.main;
        _main_particleHit = particleHit.main;
        helixGame = HelixGame.Instance;


        startPosition = transform.localPosition;

        //maxVelocity
        maxVelocitySQRMagnitude = maxVelocityMagnitude * maxVelocityMagnitude;
    }

    #region Reset

    public void Reset()
    {
        transform.localPosition = startPosition;
        rb.velocity = Vector3.zero;

        particleFly.Clear(true);
        particleHit.Clear(true);

        oldY = 0f;
        flyDistance = 0f;

        rb.isKinematic = false;

        canSpawnBlot = true;

        
    }
    #endregion

    /// <summary>
    /// Rebuilds grad to run from the new basic color at 0 to red at 1; Update samples it by how far
    /// into the red range the fall has gone.
    /// </summary>
    public void SetBasicColor(Color _clr)
    {
        basicColor = _clr;


        grad = new Gradient();
        GradientColorKey[] colorKey = new GradientColorKey[2];
        colorKey[0].time = 0.0f;
        colorKey[0].color = basicColor;

        colorKey[1].time = 1f;
        colorKey[1].color = Color.red;

        grad.colorKeys = colorKey;
    }

    void FixedUpdate()
    {
        isWasCollideInThisFrame = false;

        if(rb.velocity.sqrMagnitude >= maxVelocitySQRMagnitude)
        {
            // Keeps the direction and scales the speed down to maxVelocityMagnitude.
            rb.velocity = rb.velocity.normalized*maxVelocityMagnitude;
        }
    }

    void OnCollisionEnter(Collision coll)
    {
        if (!helixGame.isStarted) { return; }

        if (!isWasCollideInThisFrame)
        {
            // hp is null for anything without a HelixPart on its collider's attached rigidbody;
            // such a hit still bounces.
            HelixPart hp = coll.collider.attachedRigidbody.GetComponent<HelixPart>();

            rb.velocity = Vector3.zero;
            rb.AddForce(Vector3.up * forceUp);
            isWasCollideInThisFrame = true;


            oldY = 0.0f;
            flyDistance = 0.0f;

            // Uses the color shown at the moment of impact, which is red after a long fall.
            _main_particleHit.startColor = curColor;
            particleHit.transform.position = coll.contacts[0].point;

            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();

            if (hp != null)
            {
                if (canSpawnBlot)
                {
                    if (!hp.isDeath)
                    {

                        GameObject nb = Instantiate(blotPrefab,hp.transform);

                        hp.AddBlot(nb);

                        Vector3 nextBlotPos = transform.position;
                        // The blot sits on the top face of the hit collider, directly under the
                        // ball.
                        nextBlotPos.y = coll.collider.bounds.center.y + coll.collider.bounds.extents.y;
                        nb.transform.position = nextBlotPos;

                        nb.GetComponent<Blot>().ChangeColor(ColorsSettings.Instance.currentColorSettings.towerColor);

                        particleHit.Play();

                    }
                }



                if (isNeedVibrateOnHit) { Handheld.Vibrate(); }

                // A death part ends the run unless the fall was long enough to make the ball
                // immortal; loseBlock tells the game which block caused it.
                if (hp.isDeath && !isImmortal)
                {
                    helixGame.loseBlock = hp.parentBlock;
                    GameOver(false);

                }

                

                if (hp.parentBlock.isLast)
                {
                    GameOver(true);
                }
            }

            //for Immortal
            if (isImmortal)
            {
             
                // isImmortal still holds the value from the last Update, so the hit that ends a
                // long fall smashes the block even though flyDistance was just zeroed. The last
                // block is never thrown.
                if (hp != null && !hp.parentBlock.isLast)
                {
                    hp.parentBlock.ChangeColor(basicColor);

                    hp.parentBlock.ThrowBlock(true);
                }
            }


            //Sound
            soundHit.Play();
        }
    }

	// Update is called once per frame
	void Update () 
    {
        // The first frame after a reset or a bounce only records the height.
        if (oldY != 0f)
        {
            if (transform.position.y < oldY)
            {
                flyDistance += (oldY - transform.position.y);
                oldY = transform.position.y;
            }
        }
        else
        {
            oldY = transform.position.y;
        }


        if(flyDistance >= flyDistanceStartRed)
        {
            isImmortal = true;

            if (flyDistance >= flyDistanceEndRed)
            {
                ChangeColor(grad.Evaluate(1f));
                _main_particleFly.startSizeMultiplier = pf_endSize;
            }
            else
            {
                // Example: with start 3 and end 6, a fall of 4.5 gives 0.5, halfway from the basic
                // color to red and from pf_startSize to pf_endSize.
                tempFloat = (flyDistance - flyDistanceStartRed) / (flyDistanceEndRed - flyDistanceStartRed);

                ChangeColor(grad.Evaluate(tempFloat));

                _main_particleFly.startSizeMultiplier = Mathf.Lerp(pf_startSize, pf_endSize,tempFloat);
            }
        }
         else  
        {
            isImmortal = false;
            ChangeColor(basicColor);
            _main_particleFly.startSizeMultiplier = pf_startSize;
        }
	}

    /// <summary>
    /// Writes the shared material and particle color only when the color changes, not every frame.
    /// </summary>
    void ChangeColor(Color _clr)
    {
        if (_clr != curColor)
        {
            curColor = _clr;

            defaultMaterial.color = curColor;
            _main_particleFly.startColor = curColor;
        }

    }


    void GameOver(bool isWin)
    {
        // Kinematic freezes the ball until Reset or SecondChanceWasActivated clears the flag.
        rb.isKinematic = true;
        helixGame.GameOver(isWin);

        canSpawnBlot = true;
    }

    public void SecondChanceWasActivated()
    {
        rb.isKinematic = false;
        // Restarts motion with an upward velocity of one unit per second and a fresh fall
        // measurement.
        rb.velocity = Vector3.up;
        oldY = 0.0f;
        flyDistance = 0.0f;

        canSpawnBlot = true;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Blot"))
        {
            canSpawnBlot = false;
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Blot"))
        {
            canSpawnBlot = true;
        }
    }
}
