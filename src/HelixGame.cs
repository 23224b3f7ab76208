using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Runs the Helix mini-game: builds the tower of rings in a colour theme, turns it by the player's
/// drag, throws the rings the ball falls past and ends the game lost on a death part or won on the
/// last ring.
/// </summary>
public class HelixGame : MonoBehaviour, IDragHandler
{
    public static HelixGame Instance;

    [Header("Tower")]
    public Transform rotateObject;
    public Transform tower;
    public int blocksCount = 10;
    public float blockDistance = 2f;

    /// <summary>
    /// Chances of the Empty, Basic and Death parts, in BlockGenerator's order.
    /// </summary>
    public float[] chance = { 1f, 2f, 0.5f };

    /// <summary>
    /// A ring is passed once the ball is this far below it.
    /// </summary>
    public float passDistance = 0.5f;
    public float rotateSpeed = 0.5f;

    /// <summary>
    /// Colour theme; below 0 a random one.
    /// </summary>
    public int colorIndex = -1;

    [Header("UI")]
    public GameObject rewardPrefab;
    public Transform rewardParent;
    public GameObject losePanel;
    public GameObject winPanel;
    public UILabel scoreLabel;

    public bool isStarted;
    public HelixBlock loseBlock;
    public int score;

    List<HelixBlock> blocks = new List<HelixBlock>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        BuildTower();
    }

    void BuildTower()
    {
        foreach (HelixBlock block in blocks)
        {
            if (block)
            {
                Destroy(block.gameObject);
            }
        }
        blocks.Clear();
        rotateObject.localRotation = Quaternion.identity;
        ColorsSettings.Instance.SetSettings(colorIndex < 0 ? Random.Range(0, ColorsSettings.Instance.colorSettings.Length) : colorIndex);
        for (int i = 0; i < blocksCount; i++)
        {
            PositionInfo posInfo = i == 0 ? PositionInfo.First : (i == blocksCount - 1 ? PositionInfo.Last : PositionInfo.Middle);
            // The last ring gets no Empty parts, so it is a floor that the ball cannot fall past.
            float[] ringChance = posInfo == PositionInfo.Last ? new[] { 0f, chance[1], chance[2] } : chance;
            GameObject block = BlockGenerator.Instance.GenerateBlock(ringChance, posInfo);
            block.transform.SetParent(tower, false);
            block.transform.localPosition = new Vector3(0f, -i * blockDistance, 0f);
            blocks.Add(block.GetComponent<HelixBlock>());
        }
        score = 0;
        UpdateScore();
        loseBlock = null;
        losePanel.SetActive(false);
        winPanel.SetActive(false);
        isStarted = true;
    }

    public void Restart()
    {
        BuildTower();
        HelixBall.Instance.Reset();
        HelixCamera.Instance.Reset();
    }

    void Update()
    {
        if (!isStarted)
        {
            return;
        }
        float ballY = HelixBall.Instance.transform.position.y;
        foreach (HelixBlock block in blocks)
        {
            if (block && !block.isThrow && !block.isLast && ballY < block.transform.position.y - passDistance)
            {
                block.ThrowBlock(false);
            }
        }
    }

    public void OnDrag(PointerEventData data)
    {
        if (isStarted)
        {
            rotateObject.Rotate(Vector3.up, -data.delta.x * rotateSpeed);
        }
    }

    /// <summary>
    /// Counts a thrown ring and floats a reward label; a ring smashed by an immortal ball gets the
    /// ball's red.
    /// </summary>
    public void BlockWasThrow(bool isImmortalDestroy)
    {
        score++;
        UpdateScore();
        HelixReward reward = Instantiate(rewardPrefab, rewardParent).GetComponent<HelixReward>();
        reward.ChangeText("+1");
        reward.ChangeColor(isImmortalDestroy ? Color.red : ColorsSettings.Instance.currentColorSettings.towerColor);
    }

    public void GameOver(bool isWin)
    {
        isStarted = false;
        winPanel.SetActive(isWin);
        losePanel.SetActive(!isWin);
    }

    /// <summary>
    /// The losing ring's death parts turn basic and the ball goes on.
    /// </summary>
    public void ActivateSecondChance()
    {
        if (loseBlock)
        {
            loseBlock.SecondChanceWasActivated();
        }
        HelixBall.Instance.SecondChanceWasActivated();
        losePanel.SetActive(false);
        isStarted = true;
    }

    void UpdateScore()
    {
        if (scoreLabel != null)
        {
            scoreLabel.text = score.ToString();
        }
    }
}
