/*
 * Builds the board as a graph of GameSquare objects on a grid in the x–z plane. It makes either a
 * closed square ring whose square types cycle through a list (BuildSquareBoard, BuildGameBoard),
 * or a randomly branching path grown one layer per pass (InitBoard, then BuildRandomBoard). Every
 * spawned square is registered in gameSquares under its ToKey string, and the PosToKey lookups
 * that test neighbours and free cells compare against those keys. endSquares holds the current
 * growth tips, and the step-value counters and skull list carry state from one spawned square to
 * the next, so squares must be spawned in board order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoardManager : MonoBehaviour {

    public GameSquare gameSquarePrefab;
    public StartSquare startSquarePrefab;
    public SkullSquare skullSquarePrefab;
    public StepSquare stepSquarePrefab;
    public EMSquare eMSquarePrefab;
    public QMSquare qMSquarePrefab;

    public enum enDirection
    {
        Left, Right, Top, Bottom
    }

    public enum enSquare
    {
        EmptySquare, StartSquare, SkullSquare, StepSquare, EMSquare, QMSquare
    }

    /// <summary>
    /// Every spawned square, keyed by its ToKey string; Dictionary.Add throws if two squares
    /// produce the same key.
    /// </summary>
    private Dictionary<string, GameSquare> gameSquares;
    /// <summary>
    /// Tips that still grow: BuildSquareBoard uses only index 0, as the tail of the ring, while
    /// BuildRandomBoard extends each entry once per pass.
    /// </summary>
    private List<GameSquare> endSquares;
    private int boardDepth;
    private GameSquare startSquare;
    /// <summary>
    /// Probability that a new square in a random board becomes an extra tip instead of replacing
    /// its parent's tip; ChanceToOutcome turns 0.2 into 20 winning outcomes out of 100.
    /// </summary>
    private const float SPLIT_CHANCE = 0.2f;
    private List<SkullSquare> skullSquares;
    /// <summary>
    /// Next pair given to a StepSquare; stepV1 never exceeds stepV2, and SetupGameSquareByType
    /// advances them (1,1),(1,2)…(1,6),(2,2)…(6,6), which is 21 pairs.
    /// </summary>
    private int stepV1 = 1;
    private int stepV2 = 1;
    private static System.Random random = new System.Random();

    public BoardManager()
    {
        this.gameSquares = new Dictionary<string, GameSquare>();
        this.endSquares = new List<GameSquare>();
        this.skullSquares = new List<SkullSquare>();
    }

    /// <summary>
    /// Skulls are indexed in spawn order, so index 2 is the third skull square placed. Only indexes
    /// past the end are rejected here; a negative index reaches the List indexer, which throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public SkullSquare GetSkullSquare(int index)
    {
        if (index >= this.skullSquares.Count)
        {
            throw new UnityException("Skull index " + index + " is not valid!!");
        }
        return this.skullSquares[index];
    }

    /// <summary>
    /// Every square is created at the origin; SpawnSquare moves it next to its parent afterwards.
    /// </summary>
    private GameSquare GetSquareByType(enSquare squareType)
    {
        switch (squareType)
        {
            case enSquare.EmptySquare:
                return Instantiate(this.gameSquarePrefab, new Vector3(0, 0, 0), Quaternion.identity);

            case enSquare.StartSquare:
                return Instantiate(this.startSquarePrefab, new Vector3(0, 0, 0), Quaternion.identity);

            case enSquare.SkullSquare:
                return Instantiate(this.skullSquarePrefab, new Vector3(0, 0, 0), Quaternion.identity);

            case enSquare.StepSquare:
                return Instantiate(this.stepSquarePrefab, new Vector3(0, 0, 0), Quaternion.identity);

            case enSquare.EMSquare:
                return Instantiate(this.eMSquarePrefab, new Vector3(0, 0, 0), Quaternion.identity);
            case enSquare.QMSquare:
                return Instantiate(this.qMSquarePrefab, new Vector3(0, 0, 0), Quaternion.identity);
            default:
                return null;
        }

    }

    /// <summary>
    /// Gives a fresh square its per-type data; it consumes shared counters, so it must run once per
    /// square in board order.
    /// </summary>
    private void SetupGameSquareByType(GameSquare newSquare, enSquare squareType)
    {
        if (squareType == enSquare.StepSquare)
        {
            if (stepV1 == 6 && stepV2 > 6)
            {
                throw new UnityException("Error: Step Square more than 6 6 !!!!");
            }
            // The resource name joins both digits, e.g. values 2 and 5 load "step_25".
            Texture stepTexture = (Texture)Resources.Load("step_" + stepV1 + stepV2);
            newSquare.planeRenderer.material.mainTexture = stepTexture;
            ((StepSquare)newSquare).value1 = stepV1;
            ((StepSquare)newSquare).value2 = stepV2;
            // After (1,6) the pair becomes (2,2); otherwise value2 grows by one. Once (6,6) is
            // reached neither branch runs, so any later step squares repeat (6,6).
            if (stepV2 == 6 && stepV1 < 6)
            {
                stepV1++;
                stepV2 = stepV1;
            } else if (stepV2 < 6)
            {
                stepV2++;
            }

        } else if(squareType == enSquare.SkullSquare)
        {
            // Skull textures are named by the skull's 1-based position, so the first skull loads
            // "skull01" and the fourth "skull04".
            String skullKey = "skull0" + (skullSquares.Count + 1);
            Texture skullTexture = (Texture)Resources.Load(skullKey);
            newSquare.planeRenderer.material.mainTexture = skullTexture;
            this.skullSquares.Add((SkullSquare)newSquare);
        }
    }


    /// <summary>
    /// Creates, configures, positions and registers one square. With a parent, the new square sits
    /// one parent width away in the given direction, at the parent's height, and is added as one of
    /// the parent's next squares. Without a parent it stays at the origin and the direction is
    /// ignored.
    /// </summary>
    private GameSquare SpawnSquare(GameSquare parentSquare, enSquare squareType, enDirection direction)
    {
        float deltaZ = 0.0f;
        float deltaX = 0.0f;

        GameSquare newSquare = GetSquareByType(squareType);
        SetupGameSquareByType(newSquare, squareType);

        if (parentSquare != null)
        {
            switch (direction)
            {
                case enDirection.Left:
                    deltaX -= parentSquare.width;
                    break;

                case enDirection.Right:
                    deltaX += parentSquare.width;
                    break;

                case enDirection.Bottom:
                    deltaZ -= parentSquare.width;
                    break;

                case enDirection.Top:
                    deltaZ += parentSquare.width;
                    break;
            }


            newSquare.transform.position = new Vector3(parentSquare.transform.position.x + deltaX, parentSquare.transform.position.y,
                                                        parentSquare.transform.position.z + deltaZ);

            parentSquare.AddNextSquare(newSquare);
        }

        // The key is taken only after the position is set, so it reflects the square's final grid
        // cell.
        this.gameSquares.Add(newSquare.ToKey(), newSquare);

        return newSquare;
    }

    /// <summary>
    /// Resets depth and seeds endSquares with the start square; BuildSquareBoard relies on the
    /// start square being endSquares[0], so call this on a fresh manager.
    /// </summary>
    public void InitBoard(enSquare squareTypeFirst)
    {
        this.boardDepth = 0;
        startSquare = SpawnSquare(null, squareTypeFirst, enDirection.Left);
        this.endSquares.Add(startSquare);
    }

    /// <summary>
    /// Converts a probability into a count of winning draws: 0.2 gives RoundToInt(20) - 1 = 19, and
    /// Next(100) yields 0 to 99, so the 20 values 0 to 19 return true. A chance of 0 gives -1 and
    /// never succeeds; 1 gives 99 and always succeeds.
    /// </summary>
    bool ChanceToOutcome(float chance)
    {
        int chanceRuled = Mathf.RoundToInt(chance * 100) - 1; 
        if (random.Next(100) <= chanceRuled)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Snaps world coordinates to whole numbers, e.g. (-1.02, 2.49) becomes "-1,2", so small
    /// floating-point drift does not create distinct keys; this relies on square widths being whole
    /// units.
    /// </summary>
    private string PosToKey(float xf, float zf)
    {
        int x = Mathf.RoundToInt(xf);
        int z = Mathf.RoundToInt(zf);
        return x.ToString() + "," + z.ToString();
    }

    /// <summary>
    /// Tests a candidate cell to the left of the current square. It is blocked if already occupied,
    /// or if the cells above both the candidate and the current square, or below both, are
    /// occupied, since the new square would close a 2×2 block. E.g. current at (0,0), width 1:
    /// candidate (-1,0) is refused when both (-1,1) and (0,1) exist.
    /// </summary>
    bool IsLeftFree(float xf, float zf, float width)
    {
        string key0 = PosToKey(xf, zf);
        string key1 = PosToKey(xf, zf + width);
        string key2 = PosToKey(xf + width, zf + width);
        string key3 = PosToKey(xf, zf - width);
        string key4 = PosToKey(xf + width, zf - width);

        if ( gameSquares.ContainsKey(key0) ||
            (gameSquares.ContainsKey(key1) && gameSquares.ContainsKey(key2)) ||
            (gameSquares.ContainsKey(key3) && gameSquares.ContainsKey(key4)))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same test for a candidate above the current square: each pair checked is the candidate's
    /// left or right neighbour together with the current square's neighbour on that side.
    /// </summary>
    bool IsTopFree(float x, float z, float width)
    {
        string key0 = PosToKey(x, z);
        string key1 = PosToKey(x - width, z);
        string key2 = PosToKey(x - width, z - width);
        string key3 = PosToKey(x + width, z);
        string key4 = PosToKey(x + width, z - width);

        if (gameSquares.ContainsKey(key0) ||
            (gameSquares.ContainsKey(key1) && gameSquares.ContainsKey(key2)) ||
            (gameSquares.ContainsKey(key3) && gameSquares.ContainsKey(key4)))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Mirror of IsTopFree for a candidate below the current square, so each pair's second cell
    /// lies one row up, beside the current square.
    /// </summary>
    bool IsBottomFree(float x, float z, float width)
    {
        string key0 = PosToKey(x, z);
        string key1 = PosToKey(x - width, z);
        string key2 = PosToKey(x - width, z + width);
        string key3 = PosToKey(x + width, z);
        string key4 = PosToKey(x + width, z + width);

        if (gameSquares.ContainsKey(key0) ||
            (gameSquares.ContainsKey(key1) && gameSquares.ContainsKey(key2)) ||
            (gameSquares.ContainsKey(key3) && gameSquares.ContainsKey(key4)))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Extends the tip at endIndex by one step. If an existing square lies to the left, or above or
    /// below without being the recorded predecessor or already linking back, the tip joins it and
    /// is dropped from endSquares, merging branches. Otherwise new empty squares are spawned in
    /// random free directions among left, top and bottom; right is never chosen, so random boards
    /// grow toward negative x.
    /// </summary>
    private void SetNextSquare(GameSquare prevSquare, int endIndex)
    {
        float x;
        float z;
        float width = prevSquare.width;
        x = prevSquare.transform.position.x;
        z = prevSquare.transform.position.z;

        string keyLeft = PosToKey(x - width, z);
        string keyTop = PosToKey(x, z + width);
        string keyBottom = PosToKey(x, z - width);

        if (gameSquares.ContainsKey(keyLeft))
        {
            prevSquare.AddNextSquare(gameSquares[keyLeft]);
            this.endSquares.RemoveAt(endIndex);
            return ;
        }

        if (gameSquares.ContainsKey(keyTop) &&  
            prevSquare.prevSquare != null &&
            keyTop != prevSquare.prevSquare.ToKey() && 
            !gameSquares[keyTop].nextSquares.Contains(prevSquare))
        {
            prevSquare.AddNextSquare(gameSquares[keyTop]);
            this.endSquares.RemoveAt(endIndex);
            return ;
        }

        if (gameSquares.ContainsKey(keyBottom) && 
            prevSquare.prevSquare != null &&
            keyBottom != prevSquare.prevSquare.ToKey() && 
            !gameSquares[keyBottom].nextSquares.Contains(prevSquare))
        {
            prevSquare.AddNextSquare(gameSquares[keyBottom]);
            this.endSquares.RemoveAt(endIndex);
            return ;
        }

        List<BoardManager.enDirection> freeDirections = new List<enDirection>();
        if (IsLeftFree(x - width, z, width))
        {
            freeDirections.Add(enDirection.Left);
        }

        if (IsTopFree(x, z + width, width))
        {
            freeDirections.Add(enDirection.Top);
        }

        if(IsBottomFree(x,z - width, width))
        {
            freeDirections.Add(enDirection.Bottom);
        }

        // Each pass removes the chosen direction, so each is tried at most once. A 20% split keeps
        // the new square as an extra tip and tries another direction; otherwise the new square
        // replaces this tip and the method returns. If every direction split, or none was free,
        // the old square stays at endIndex and is extended again next pass.
        while (freeDirections.Count != 0)
        {
            int selectedIndex = random.Next(freeDirections.Count);
            enDirection selectedDirection = freeDirections[selectedIndex];
            freeDirections.RemoveAt(selectedIndex);
            GameSquare newSquare = SpawnSquare(prevSquare, enSquare.EmptySquare, selectedDirection);
            if (ChanceToOutcome(SPLIT_CHANCE))
            {
                this.endSquares.Add(newSquare);
            }
            else
            {
                this.endSquares[endIndex] = newSquare;
                return ;
            }
        }
    }

    /// <summary>
    /// Runs depth passes over the current tips; InitBoard must come first so there is a tip to
    /// grow.
    /// </summary>
    public void BuildRandomBoard(int depth)
    {
        while(depth > 0)
        {
            // Iterates a snapshot because SetNextSquare removes, replaces and appends entries in
            // endSquares during the pass.
            List<GameSquare> copy = new List<GameSquare>(endSquares);
            // Walking from the last index down keeps index i valid: RemoveAt(i) only shifts
            // entries above i, which are already processed, and new tips are appended past them.
            for (int i = copy.Count - 1; i >= 0; i--)
            {
                SetNextSquare(copy[i], i);
            }
            depth--;
            boardDepth++;
        }
    }

    public int BoardDepth
    {
        get
        {
            return boardDepth;
        }
    }

    /// <summary>
    /// Clockwise order seen with x to the right and z up: Left, Top, Right, Bottom, then back to
    /// Left.
    /// </summary>
    private enDirection TurnRight(enDirection direction)
    {
        switch (direction)
        {
            case enDirection.Left:
                return enDirection.Top;

            case enDirection.Top:
                return enDirection.Right;

            case enDirection.Right:
                return enDirection.Bottom;
            default:
                return enDirection.Left;
        }
    }

    /// <summary>
    /// Inverse of TurnRight: Left, Bottom, Right, Top.
    /// </summary>
    private enDirection TurnLeft(enDirection direction)
    {
        switch (direction)
        {
            case enDirection.Left:
                return enDirection.Bottom;

            case enDirection.Bottom:
                return enDirection.Right;

            case enDirection.Right:
                return enDirection.Top;
            default:
                return enDirection.Left;
        }
    }

    /// <summary>
    /// Lays out the border of a length × length grid, 4·length − 4 squares, starting with the start
    /// square and spawning each next square beyond the tail in endSquares[0]. Types come from
    /// squareTypeList in order, wrapping when the list runs out. E.g. length 8 gives 28 squares:
    /// the start plus 7 going left, then 7 each going top, right and bottom, and the last links
    /// back to the start.
    /// </summary>
    public void BuildSquareBoard(int length, List<enSquare> squareTypeList)
    {
        int count = length * 4 - 4;
        int currentSquareIndex = 0;       
        enDirection goingToDirection = enDirection.Left;
        int turningCounter = 0;
        bool firstTime = true;
        this.InitBoard(squareTypeList[currentSquareIndex]);
        currentSquareIndex++;
        while (count > 1)
        {
            // For length 8 this fires on the spawns made when count is 22, 15 and 8, each the
            // corner square of a side, so successive sides are rotated 0, 90, 180 and 270 degrees
            // about the y axis.
            if (count % (length - 1) == 1 && !firstTime)
            {
                turningCounter++;
            }

            endSquares[0] = SpawnSquare(endSquares[0], squareTypeList[currentSquareIndex], goingToDirection);
            endSquares[0].transform.Rotate(Vector3.up * turningCounter * 90);
            count--;
            currentSquareIndex++;
            if (currentSquareIndex >= squareTypeList.Count)
            {
                currentSquareIndex = 0;
            }

            /* make it circle */
            if (count % (length - 1) == 0)
            {
                goingToDirection = TurnRight(goingToDirection);
            }
            firstTime = false;
        }

        // Closes the ring so a move past the last square continues at the start.
        endSquares[0].AddNextSquare(GetStartSquare());
    }

    /// <summary>
    /// The list has 28 entries, exactly the ring size for length 8: four skulls, two QM, one EM and
    /// 21 step squares, so each of the 21 step pairs appears once. Other lengths reuse or leave out
    /// entries and can give fewer than the three skulls GameStart needs.
    /// </summary>
    public void BuildGameBoard(int length)
    {
        List<enSquare> skullStepSquare = new List<enSquare>
        {
            enSquare.SkullSquare, enSquare.StepSquare, enSquare.StepSquare, enSquare.StepSquare, enSquare.QMSquare,
            enSquare.StepSquare, enSquare.StepSquare, enSquare.SkullSquare, enSquare.StepSquare, enSquare.StepSquare,
            enSquare.StepSquare, enSquare.EMSquare,enSquare.StepSquare, enSquare.StepSquare,
            enSquare.SkullSquare, enSquare.StepSquare, enSquare.StepSquare, enSquare.QMSquare, enSquare.StepSquare, enSquare.StepSquare, enSquare.StepSquare,
            enSquare.SkullSquare, enSquare.StepSquare, enSquare.StepSquare,
            enSquare.StepSquare, enSquare.StepSquare,
            enSquare.StepSquare, enSquare.StepSquare,
        };

        this.BuildSquareBoard(length, skullStepSquare);
    }

    public GameSquare GetStartSquare()
    {
        return startSquare;
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    ~BoardManager()
    {
        this.gameSquares.Clear();
    }
}
