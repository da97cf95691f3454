/*
 * Weapon that keeps three balls parented to itself in a queue: one at shootPos ready to fire, one
 * at initialPos and one at preInitialPos. A shot launches the front ball and sets moveBall. Update
 * then slides the other two forward over moveMaxTime seconds, shifts the references, takes the new
 * front ball's Rigidbody and spawns a random ball at the back.
 */
using UnityEngine;

public class Bazooka : Weapon
{
    public GameObject[] balls;
    public Transform preInitialPos;
    public Transform initialPos;
    public Transform shootPos;
    private float moveMaxTime = 0.44f;

    GameObject backBackBall;
    GameObject backBall;
    GameObject shootBall;

    float moveTime;

    /// <summary>
    /// Rigidbody of the ball at shootPos. It must be refreshed whenever shootBall changes, since
    /// the shoot methods act on it and not on shootBall.
    /// </summary>
    Rigidbody rb;

    bool moveBall;
    
    private void Start()
    {
        CreateFirstBalls();   
    }

    private void Update()
    {
        if (moveBall)
        {
            moveTime += Time.deltaTime;

            // MoveTowards starts from each ball's own position, so balls slide from their slots.
            backBall.transform.position = Vector3.MoveTowards(backBall.transform.position, shootPos.position, moveTime / moveMaxTime);
            backBackBall.transform.position = Vector3.MoveTowards(backBackBall.transform.position, initialPos.position, moveTime / moveMaxTime);

            // Once the time is up, the balls are snapped exactly onto their slots, whatever the
            // slide reached, before the references move up.
            if (moveTime >= moveMaxTime)
            {
                backBall.transform.position = shootPos.position;
                backBackBall.transform.position = initialPos.position;

                shootBall = backBall;
                backBall = backBackBall;

                moveBall = false;
                moveTime = 0f;

                rb = shootBall.GetComponent<Rigidbody>();

                SpawnNewBall();
            }
        }

            
        // Aims the weapon every frame, whether or not the queue is moving.
        Rotate();

    }


    private void SpawnNewBall()
    {
        int ball = Random.Range(0, balls.Length);
        backBackBall = Instantiate(balls[ball], preInitialPos.position, Quaternion.Euler(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)));
        backBackBall.transform.SetParent(this.gameObject.transform);
    }

    private void CreateFirstBalls()
    {
        // One random prefab is picked and used for all three starting balls; later balls each get
        // their own random pick in SpawnNewBall.
        int ball = Random.Range(0, balls.Length);
        backBackBall = Instantiate(balls[ball], preInitialPos.position, Quaternion.Euler(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)));
        backBall = Instantiate(balls[ball], initialPos.position, Quaternion.Euler(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)));
        shootBall = Instantiate(balls[ball], shootPos.position, Quaternion.Euler(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)));

        backBackBall.transform.SetParent(this.gameObject.transform);
        backBall.transform.SetParent(this.gameObject.transform);
        shootBall.transform.SetParent(this.gameObject.transform);

        rb = shootBall.GetComponent<Rigidbody>();
    }


    public override void Shoot()
    {
        SoundManager.instance.BallShoot();
        rb.isKinematic = false;
        rb.useGravity = true;
        rb.velocity = this.gameObject.transform.forward * fireSpeed;
        Destroy(shootBall, 1f);

        // Starts the slide in Update, which moves the queue forward and loads the next ball.
        moveBall = true;

    }

    public override void VRShoot()
    {
        SoundManager.instance.BallShoot();
        rb.isKinematic = false;
        // Same as Shoot, except the ball flies straight, without gravity.
        rb.useGravity = false;
        rb.velocity = this.gameObject.transform.forward * fireSpeed;
        Destroy(shootBall, 1f);

        moveBall = true;
    }




}
