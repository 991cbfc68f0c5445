/*
 * Shows a floating score label. ActiveScore places and resets it, setValue sets its signed text
 * and colors, and FixedUpdate drifts it up and to the left until a step counter runs out. It then
 * hides itself and passes its transform to the board's effect manager, so setGameBoard must be
 * called first.
 */
using UnityEngine;
public class AddScore : MonoBehaviour {
	
    public tk2dTextMesh score;
    private GameBoard gameboard;

    private int indexScore;
    /// <summary>
    /// Counts from 0, so at 20 it hides on the 21st fixed step.
    /// </summary>
    private int indexScoreMax = 20;

    private Color colorPlus1 = new Color(0.96875f, 1f, 0.0f, 1f);
    private Color colorPlus2 = new Color(1f, 0.0f, 0f ,1f);

    private Color colorMinus1 = new Color(0.39453125f, 0f, 0.0f, 1f);
    private Color colorMinus2 = new Color(1f, 0.0f, 0f, 1f);

    /// <summary>
    /// Added once per fixed step, including the step that hides it.
    /// </summary>
    private Vector3 speed = new Vector3(-0.01f, 0.015f, 0f);

	// Use this for initialization
	void Start ()
    {
	}
	
    public void ActiveScore(Vector3 posit)
    {
        gameObject.SetActiveRecursively(true);
        transform.position = posit;
        indexScore = 0;
    }

    public void EnActiveScore()
    {
        gameObject.SetActiveRecursively(false);
        gameboard.effectManager.deleteAddScore(transform);
    }

    public void setGameBoard(GameBoard board)
    {
        gameboard = board;
    }

    public void setValue(int addScore)
    {
        if (addScore >= 0)
        {
            score.color = colorPlus1;
            score.color2 = colorPlus2;
        }
        else
        {
            score.color = colorMinus1;
            score.color2 = colorMinus2;
        }
        // Negatives already carry "-", so only non-negatives get "+": 5 gives "+5", 0 gives "+0",
        // -3 gives "-3".
        score.text = addScore >= 0 ? "+" + addScore : "" + addScore;
        score.Commit();
    }

	// Update is called once per frame
	void Update () {
        
	}
    void FixedUpdate()
    {
        if (indexScore >= indexScoreMax)
        {
            EnActiveScore();
        }
        else{
            indexScore++;
        }

        transform.position += speed;
    }
}
