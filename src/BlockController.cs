/*
 * Runs one obstacle block that is reused, not destroyed. ActiveBlock shows it at a position,
 * setBlockType picks its sprite and movement mode, and FixedUpdate moves it each physics step
 * while the board is in GAME_ON. A NORMAL block slides left at the game speed. A BOSS_GEN block
 * grows and glides from a start point to an end point, then turns NORMAL. A BOSS_CIRCLE block
 * orbits the Transform passed to setTrans. When it passes the left edge or is hit by the hero or a
 * hero bullet, destroy tells the GameBoard to drop it and parks it off screen.
 */
using UnityEngine;

public class BlockController : MonoBehaviour
{
    private const string className = "BlockController";

    /// <summary>
    /// Movement modes for blockType, passed to setBlockType and tested in FixedUpdate.
    /// </summary>
    public static int NORMAL = 0;
    public static int BOSS_GEN = 1;
    public static int BOSS_CIRCLE = 2;
    
    
    public tk2dSprite block;
    public GameBoard gameboard;
    public bool crash=false;
    /// <summary>
    /// Parking position and scale set by EnactiveBlock, which keep an inactive block off the
    /// visible board until ActiveBlock moves it back.
    /// </summary>
    private Vector3 positWait = new Vector3(0.5f, 1.5f, 0);
    private Vector3 scalWait = new Vector3(0.7f, 0.7f, 1f);
    private Vector3 startPosit = new Vector3();
    private Vector3 endPosit = new Vector3();
    /// <summary>
    /// Step counter for the BOSS_GEN glide. It also indexes GRManager.blockSize, so that table
    /// needs at least indexMoveMax entries.
    /// </summary>
    public int indexMove = 0;
    public int indexMoveMax = 10;
    /// <summary>
    /// Per-step offset for the BOSS_GEN glide, computed by setPosit.
    /// </summary>
    private Vector3 speed= new Vector3();
    public string blockName = "block";
    public int blockType = NORMAL;

    private const int speedAngle = 5;
    /// <summary>
    /// Orbit angle in degrees for BOSS_CIRCLE. It advances by speedAngle each step and wraps below
    /// 360, so one lap takes 72 steps.
    /// </summary>
    private float degree = 180;
    private Vector3 scale = new Vector3();
    private Transform bossTrans;
    
    void Start()
    {
        block = GetComponent<tk2dSprite>();
        
    }

    /// <summary>
    /// Prepares a parked block for reuse. indexMove goes back to 0, and crash is cleared so the
    /// block can be hit again.
    /// </summary>
    public void ActiveBlock(Vector3 posit)
    {
        indexMove = 0;
        transform.gameObject.SetActiveRecursively(true);
        transform.GetComponent<Renderer>().enabled = true;
        GetComponent<Collider>().enabled = true;
        crash = false;
        transform.position = posit;
    }
    public void EnactiveBlock()
    {
        transform.gameObject.SetActiveRecursively(false);
        crash = true;
        transform.position = positWait;
        transform.localScale = scalWait;
    }
    void Update()
    {
        
    }
    void FixedUpdate()
    {
        if (gameboard != null && gameboard.gameState != GameBoard.GAME_ON)
            return;

        // Past the left edge, a block of any type is removed through destroy before it moves.
        if (this.transform.position.x <= -0.125f)
        {
            destroy();
            return;
        }
        if (blockType == NORMAL)
        {
            transform.position -= new Vector3(GManager.Instance.getGameSpeed(), 0, 0);
            return;
        }
        if (blockType == BOSS_GEN)
        {
            // With indexMoveMax 10, steps 0 to 9 apply blockSize[0] to blockSize[9] and move by
            // speed. The eleventh step switches to NORMAL without moving.
            if (indexMove >= indexMoveMax)
            {
                indexMove = 0;
                blockType = NORMAL;
                return;
            }
            else
            {
                transform.localScale = GRManager.blockSize[indexMove];
                indexMove++;
                transform.position += speed;
            }
        }
        if (blockType == BOSS_CIRCLE)
        {
            degree += speedAngle;
            degree = degree % 360;
           
            // Orbit of radius 0.2 around a point just left of and below bossTrans. It needs
            // setTrans to have been called first.
            transform.position = new Vector3(bossTrans.position.x - 0.04f + 0.2f * Mathf.Cos(degree * Mathf.Deg2Rad),
                                                bossTrans.position.y - 0.025f + 0.2f * Mathf.Sin(degree * Mathf.Deg2Rad), -0.25f);
            
        }

    }
    /// <summary>
    /// Needs block to be set, either in the inspector or by Start. num is padded to two digits:
    /// blockName "block", type 2 and num 5 give sprite "block205", and num 12 gives "block212".
    /// scale keeps the size from before a BOSS_GEN block shrinks to blockSize[0].
    /// </summary>
    public void setBlockType(GameBoard board, int type, int num, int blocktype)
    {
        gameboard = board;
        string numText;
        if (num >= 10)
        {
            numText = string.Empty + num;
        }
        else
        {
            numText = "0" + num;
        }

        Util.print(className, blockName + type + numText);

        block.spriteId = block.GetSpriteIdByName(blockName + type + numText);
        blockType = blocktype;
        scale = transform.localScale;
        if (blocktype == BOSS_GEN)
        {
            transform.localScale = GRManager.blockSize[0];
        }
        Util.print(className, "scale:x:" + scale.x + ":y:" + scale.y);
    }
    public void setPosit(Vector3 start, Vector3 end)
    {
        // Acts only on BOSS_GEN, so setBlockType must come first. For example, start (1.0, 0.5)
        // and end (0.8, 0.7) with indexMoveMax 10 give speed (-0.02, 0.02, 0).
        if (blockType == BOSS_GEN)
        {
            startPosit = start;
            endPosit = end;
            speed = new Vector3((endPosit.x - startPosit.x) / indexMoveMax, (endPosit.y - startPosit.y) / indexMoveMax, 0);
        }
    }
    public void setTrans(Transform boss)
    {
        bossTrans = boss;
    }

    void OnTriggerEnter(Collider theCollision)
    {
        string tag = theCollision.gameObject.tag;
        // crash stops overlapping triggers from scoring the same block twice before it is parked.
        if (!crash)
        {
            if (tag.Equals("hero") || tag.Equals("herobullet"))
            {
                Util.debug(className, "crash tag:" + tag);
                crash = true;
                GetComponent<Collider>().enabled = false;
                gameboard.playBlockCrash();
                gameboard.addScore(10);
                if (blockType == BOSS_CIRCLE)
                {
                    // The board counts circle blocks in NpcBlockNum, so the count drops when the
                    // hero destroys one.
                    gameboard.NpcBlockNum--;
                }
                destroy();
            }
        }
    }

    /// <summary>
    /// A physics collision disables the block without scoring it or removing it from the board.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        crash = true;
        GetComponent<Collider>().enabled = false;
    }
    public void destroy()
    {
        // Removes the block from the board first, then parks it.
        gameboard.deleteBlock(transform);
        EnactiveBlock();
    }
}
