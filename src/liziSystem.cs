/*
 * Runs one ball in play: it copies prefab references from the shooterSystem on "mao", pushes
 * itself off with chushiLI, and drops a trail group through newLizi whenever it has moved far
 * enough. When two balls of the same name touch, the one whose velocity components sum lower is
 * removed. The other ball becomes the next prefab in qiuObj with a score bonus or, for two
 * "qiu5(Clone)" balls, switches on tunshi. With tunshi on it swallows balls for points, grows, and
 * calls shooterSystem.baozha before destroying itself.
 */
using UnityEngine;

public class liziSystem : MonoBehaviour
{
    public GameObject[] liziObj;
    public GameObject[] qiuObj;
    public GameObject kuosan;
    public GameObject hebing;
    public GameObject baozha;
    public int type;

    public bool tunshi;

    public float meValue;

    public Vector3 prePoi = new Vector3();
    public float interval = 0.07f;

    public bool isBoom;

    //给与初始力
    public Vector3 chushiLI = new Vector3();


    // Use this for initialization
    void Start()
    {
        // Both references come from the shooterSystem on "mao" and replace the prefab's values, so
        // that object must exist when a ball starts; qiuObj is the array shooterSystem spawns
        // from, so type doubles as an index into it.
        kuosan = GameObject.Find("mao").gameObject.GetComponent<shooterSystem>().kuosan;
        qiuObj = GameObject.Find("mao").gameObject.GetComponent<shooterSystem>().obj;
        prePoi = gameObject.transform.position;
        // The stored push is scaled by ten; a merged ball gets its parent's velocity here, so a
        // parent moving at (1.2, -0.5) starts its child with a force of (12, -5).
        gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(chushiLI.x * 10, chushiLI.y * 10), ForceMode2D.Force);
        tunshi = false;
       
        isBoom = false;
    }



    // Update is called once per frame
    void Update()
    {

    }
    //生成流星对象
    public void newLizi()
    {
        int liziCount;//流星数量
        float juli;//利子之间的距离
        int tiaokong;//左右不一样
        int suijishijian;//原型调空
        float jiaodu;//心球偏移角度
        Vector3 weizhi;//位置id
        GameObject tempLizi, zhengti2, zhengti, tempZt, tempTk;
        // Integer Random.Range excludes its upper bound, so liziCount is 2 or 3 and the left loop
        // places one or two pieces, 0.06 and 0.12 to the left.
        liziCount = Random.Range(2, 4);
        juli = 0.06f;
        jiaodu = 0;

        float degree;

        //求角度-----
        float sx, sy, radian;
        sx = gameObject.GetComponent<Rigidbody2D>().velocity.x;
        sy = gameObject.GetComponent<Rigidbody2D>().velocity.y;
        // Atan2 is given x before y, so the angle is measured from +y toward +x: a velocity of (1,
        // 0) gives 90 degrees, and the final rotation by -90 stands the horizontal row upright,
        // across the direction of travel.
        radian = Mathf.Atan2(sx, sy);
        degree = radian * 180 / Mathf.PI;
        //--------

        tempZt = Instantiate(liziObj[0], gameObject.transform.localPosition, Quaternion.identity);
        // Only the centre piece gets a max time of 5.1; every piece is parented to the liziObj[0]
        // instance so the final rotation swings the whole row at once.
        tempTk = Instantiate(liziObj[1], gameObject.transform.localPosition, tempZt.transform.rotation);
        tempTk.transform.SetParent(tempZt.transform);
        tempTk.GetComponent<SpriteRenderer>().sortingOrder = -2;
        tempTk.GetComponent<lizi>().setMaxTime(5.1f);
        // A value from 0 to 19 picks one slot to leave empty; once the left loop hits it, it
        // becomes 100 so the right loop cannot, which keeps the gaps at zero or one.
        suijishijian = Random.Range(0, 20);
        for (int i = 1; i < liziCount; i++)
        {
            if (i == suijishijian)
            {
                suijishijian = 100;

            }
            else
            {
                jiaodu = juli * i;
                weizhi = new Vector3(gameObject.transform.localPosition.x - jiaodu, gameObject.transform.position.y);

                tempTk = Instantiate(liziObj[1], weizhi, tempZt.transform.rotation);
                tempTk.transform.SetParent(tempZt.transform);
                tempTk.GetComponent<SpriteRenderer>().sortingOrder = -2;
            }

        }

        // The right side independently gets one or two pieces.
        tiaokong = Random.Range(2, 4);


        for (int i = 1; i < tiaokong; i++)
        {
            if (i == suijishijian)
            {
                continue;

            }
            jiaodu = juli * i;
            weizhi = new Vector3(gameObject.transform.localPosition.x + jiaodu, gameObject.transform.position.y);

            tempTk = Instantiate(liziObj[1], weizhi, tempZt.transform.rotation);
            tempTk.transform.SetParent(tempZt.transform);
            tempTk.GetComponent<SpriteRenderer>().sortingOrder = -2;
        }

        tempZt.transform.Rotate(new Vector3(0, 0, degree * -1));
       
    }
    /// <summary>
    /// Scores a swallowed ball by instance name, 10 to 50 points before the shooter's multiplier,
    /// and returns false for any other object so the caller leaves it alone.
    /// </summary>
    public bool tunshiQiu(Collision2D collision)
    {
        if (collision.gameObject.name == "qiu1(Clone)")
        {
            GameObject.Find("mao").GetComponent<shooterSystem>().addFenshu(10);
            return true;
        }
        else if (collision.gameObject.name == "qiu2(Clone)")
        {
            GameObject.Find("mao").GetComponent<shooterSystem>().addFenshu(20);
            return true;
        }
        else if (collision.gameObject.name == "qiu3(Clone)")
        {
            GameObject.Find("mao").GetComponent<shooterSystem>().addFenshu(30);
            return true;
        }
        else if (collision.gameObject.name == "qiu4(Clone)")
        {
            GameObject.Find("mao").GetComponent<shooterSystem>().addFenshu(40);
            return true;
        }
        else if (collision.gameObject.name == "qiu5(Clone)")
        {
            GameObject.Find("mao").GetComponent<shooterSystem>().addFenshu(50);
            return true;
        }
        return false;

    }



    private void FixedUpdate()
    {
        // Distance is |dx| + |dy| from the last spawn point, and prePoi moves only when a trail
        // spawns: a step of (0.03, 0.03) sums to 0.06 and spawns one.
        if (Mathf.Abs(prePoi.x - transform.position.x) + Mathf.Abs(prePoi.y - transform.position.y) > 0.05f)
        {
                newLizi();
                prePoi = transform.position;
        }

        if (tunshi)
        {
            // Scale grows by sudu each physics step; at 0.05 the collider is dropped once past
            // 1.45, and the burst follows a few steps later past 1.6.
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + sudu, gameObject.transform.localScale.y + sudu);
            if (gameObject.transform.localScale.x > 1.45f && !isBoom)
            {
                // isBoom makes the collider removal happen once; without the collider nothing more
                // is swallowed while the ball finishes growing.
                isBoom = true;
                Destroy(gameObject.GetComponent<CircleCollider2D>());
            }
            if (gameObject.transform.localScale.x > 1.6f)
            {
                Instantiate(baozha, transform.localPosition, Quaternion.identity);
                GameObject.Find("mao").gameObject.GetComponent<shooterSystem>().baozha(transform.position);
                Destroy(gameObject);
            }
            // sudu2 itself rises by 0.05 each step, so "quan" gains 0.05, 0.10, 0.15 and so on,
            // speeding up toward the burst.
            gameObject.transform.Find("quan").transform.localScale = new Vector3(gameObject.transform.Find("quan").transform.localScale.x + sudu2, gameObject.transform.Find("quan").transform.localScale.y + sudu2);
			
            sudu2 += 0.05f;
        }
       
    }
    public float sudu = 0.05f;
    public float sudu2 = 0.05f;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // While tunshi is on, only the five named balls react and are scored, destroyed and
        // sounded; every other contact is ignored.
        if (tunshi)
        {
            if(tunshiQiu(collision))
            {
                Destroy(collision.gameObject);
                SoundManager.Instance.PlayEffect(SoundName.hebing, 1.0f);
            }
              
        }
        else
        {
            // Balls are told apart from other objects only by these instance names; anything else
            // takes the plain bounce effect below.
            if (collision.gameObject.name == "qiu1(Clone)" || collision.gameObject.name == "qiu2(Clone)" || collision.gameObject.name == "qiu3(Clone)" || collision.gameObject.name == "qiu4(Clone)" || collision.gameObject.name == "qiu5(Clone)")
            {
                if (collision.gameObject.name != gameObject.name)
                {
                    if (collision.contacts.Length > 0)
                        pengzhuang(collision.contacts[0].point);
                }
                else
                {
                    Vector3 otherVelocity = collision.gameObject.GetComponent<Rigidbody2D>().velocity;
                    // Both balls run this handler and compare x + y velocity sums: with 2 here and
                    // 2.5 on the other ball, this one is destroyed, while the other sees 2.5
                    // against 2 and goes on.
                    if (otherVelocity.x + otherVelocity.y > gameObject.GetComponent<Rigidbody2D>().velocity.x + gameObject.GetComponent<Rigidbody2D>().velocity.y)
                    {
                        Destroy(gameObject);
                    }
                    else
                    {
                        if(collision.gameObject.name == "qiu5(Clone)")
                        {
                            tunshi = true;
                            if (collision.contacts.Length > 0)
                                pengzhuang(collision.contacts[0].point);
                            SoundManager.Instance.PlayEffect(SoundName.hebing2, 1.0f);
                           
                        
                        }
						else
						{
                        	try
                        	{
                            	// The velocity is read before the Rigidbody2D is destroyed because
                            	// it becomes the child's chushiLI.
                            	Vector3 chuandi = new Vector3(gameObject.GetComponent<Rigidbody2D>().velocity.x, gameObject.GetComponent<Rigidbody2D>().velocity.y, 0);

                            	Destroy(gameObject.GetComponent<Rigidbody2D>());
                            	Destroy(gameObject.GetComponent<Collider2D>());

                            	// The child is the next index in qiuObj; any exception in this
                            	// block lands in the catch, which only removes this ball.
                            	GameObject gtemp = Instantiate(qiuObj[type + 1], transform.position, transform.rotation);
                            	gtemp.GetComponent<liziSystem>().chushiLI = new Vector3(chuandi.x, chuandi.y, chuandi.z);
                            	gtemp.GetComponent<liziSystem>().type = type + 1;

                            	GameObject gtemp2 = Instantiate(hebing, transform.position, transform.rotation);
                            	gtemp2.GetComponent<hebing>().fuduixiang = gtemp;
                            	// Parenting under "qiu" lets the shooter clear it with the rest of
                            	// the round.
                            	gtemp.transform.SetParent(GameObject.Find("qiu").transform);

                            	SoundManager.Instance.PlayEffect(SoundName.hebing, 1.0f);
                            	// The bonus is (type + 1) × 5 before the multiplier, so merging
                            	// type 2 balls adds 15.
                            	GameObject.Find("mao").GetComponent<shooterSystem>().addFenshu((type + 1) * 5);

                            	Destroy(gameObject);
                        	}
                        	catch 
                        	{
                            	Destroy(gameObject);
                        	}
						}
                    }
                }
            }
            else
            {
                if (collision.contacts.Length > 0)
                    pengzhuang(collision.contacts[0].point);
            }
        }
    }
    /// <summary>
    /// Spawns kuosan at the contact point and plays the collision sound; any exception is swallowed
    /// so collision handling carries on.
    /// </summary>
    public void pengzhuang(Vector3 vec)
    {
        try
        {
            Instantiate(kuosan, vec, transform.rotation);
            SoundManager.Instance.PlayEffect(SoundName.pengzhuang, 1.0f);
        }
        catch
        { }
    }
}
