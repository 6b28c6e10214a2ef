/*
 * Lays out the pointer pieces that sit as children of a board tile, and resolves captures when
 * pieces with different ids end up on the same tile. Every frame, Update calls pointerSpacings,
 * which reads the tile's child count and picks a layout from the tile's id and tileType. The
 * layout sets each child's RectTransform scale and position and its Canvas sortingOrder, so that
 * several pieces fit on one tile. On the destination tile (id 0 with TileType.Destination), pieces
 * are also rotated by their owning id. Outside PVP those angles are fixed; in PVP they are the
 * z1–z4 values that pointersPVP derives from the game board's current rotation. CheckForBattle
 * takes the arriving piece's id and sends every Pointer child with a different id outside, and in
 * PVP it records the move on Board.
 */
using UnityEngine;

public class MyTile : MonoBehaviour
{
    public GameObject nextTile;
    public GameObject previouseTile;
    /// <summary>
    /// Tile number that pointerSpacings compares: a fixed list of ids gets one layout family, 0
    /// gets start or destination handling, and any other id gets the default layout.
    /// </summary>
    public int id;
    public bool isLast;
    public GameController.PointerState pointerState;
    /// <summary>
    /// Defaults to General, and only Destination changes behaviour here: it splits the id 0 branch
    /// of pointerSpacings between enlarging child 0 and the rotated destination layouts.
    /// </summary>
    public GameController.TileType tileType = GameController.TileType.General;


    /// <summary>
    /// z1–z4 are rotation angles in degrees for destination pieces with id 1, id 2 in four-player
    /// games, id 3 (and id 2 in two-player games), and any other id. pointersPVP recomputes them,
    /// and they are read only when gameType is PVP.
    /// </summary>
    private int z1;
    private int z2;
    private int z3;
    private int z4;

    void Start()
    {

    }

    /// <summary>
    /// The layout is redone every frame, so a piece that arrives on or leaves this tile gets
    /// repositioned on the next frame without any explicit call.
    /// </summary>
    void Update()
    {
        pointerSpacings();
    }
    /// <summary>
    /// Collects every Pointer component on this tile's GameObject and its descendants, and sends
    /// out each one whose id differs from pointerId. It returns true if at least one piece was sent
    /// out. Example: pieces with ids 2, 2 and 1 and a pointerId of 1 move both id-2 pieces out and
    /// return true, while the id-1 piece stays.
    /// </summary>
    public bool CheckForBattle(int pointerId,int localId)
    {
        Pointer[] pointers = gameObject.GetComponentsInChildren<Pointer>();
        bool isPointerMoved=false;
        // With zero or one Pointer there is nothing to collide with, so the loop is skipped and
        // the method returns false.
        if (pointers.Length > 1)
        {
            for (int i = 0; i < pointers.Length; i++)
            {
                // Pieces that share the arriving piece's id are left in place, so pieces with the
                // same id can stack on one tile.
                if (pointers[i].id != pointerId) {
                    // The defeat sound plays once for each captured piece, so capturing two pieces
                    // plays it twice.
                    SoundManager.PlaySFX("defeat");
                    pointers[i].MoveToOutSide();
                    // In PVP, the mover's id and local index are written to the Board singleton
                    // before SaveData(4, 1) is called. This runs inside the loop, so it happens
                    // once per captured piece.
                    if (GameController.Instance.gameType == GameController.GameType.PVP)
                    {
                        Board.Instance.pointerId = pointerId;
                        Board.Instance.pointerToMove = localId;
                        Board.Instance.SaveData(4, 1);
                    }
                    isPointerMoved = true;
                }
            }
             
        }
        return isPointerMoved;
    }
    /// <summary>
    /// Positions, scales and draw order for this tile's children, chosen by the tile id, tileType
    /// and child count. The outer loop runs once per child index i. Only the lines that touch
    /// GetChild(i) depend on i; the lines that use fixed child indexes write the same values on
    /// every pass, so the final layout matches a single pass.
    /// </summary>
    public void pointerSpacings()
    {
        // Every direct child is counted, and layouts are chosen by this number, so any non-piece
        // child would also shift the layout.
        int count = transform.childCount;

        for (int i = 0; i < count; i++)
        {
            // On the tiles in this id list, child 0 is kept at full size and the pieces from index
            // 1 upward are arranged around it, so count includes child 0 as well as the pieces.
            if (id == 1 || id == 9 || id == 12 || id == 14 || id == 22 || id == 25 || id == 27 || id == 35 || id == 38 || id == 40 || id == 48 || id == 51)
            {

                // Child 0 is set to full scale before the per-count branch below.
                transform.gameObject.GetComponent<MyTile>().transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
                // Three children means child 0 plus two pieces, placed side by side at x = +20 and
                // -20 on the y = 16 row.
                if (count == 3)
                {
                    // When i is 0 this also shrinks child 0, which the reset after the branches
                    // undoes.
                    transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localScale = new Vector2(0.6f, 0.6f);
                    transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(20, 16);
                    transform.GetChild(2).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-20, 16);
                    transform.GetChild(1).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                    transform.GetChild(2).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                }
                else if (count == 4)
                {
                    // Child 0 plus three pieces: two sit on the top row at y = 26.5, and the third
                    // sits centred below at y = -3.5. The lower piece gets sortingOrder 4, so it
                    // draws over the top row.
                    transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localScale = new Vector2(0.6f, 0.6f);
                    transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(20, 26.5f);
                    transform.GetChild(2).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-20, 26.5f);
                    transform.GetChild(3).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(0, -3.5f);
                    transform.GetChild(1).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                    transform.GetChild(2).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                    transform.GetChild(3).transform.gameObject.GetComponent<Canvas>().sortingOrder = 4;
                }
                else if (count == 5)
                {
                    // Child 0 plus four pieces in a 2×2 grid at x = ±20 and y = 26.5 / -3.5, each
                    // at half scale. The bottom row draws above the top row.
                    transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localScale = new Vector2(0.5f, 0.5f);
                    transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(20, 26.5f);
                    transform.GetChild(2).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-20, 26.5f);
                    transform.GetChild(3).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(20, -3.5f);
                    transform.GetChild(4).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-20, -3.5f);
                    transform.GetChild(1).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                    transform.GetChild(2).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                    transform.GetChild(3).transform.gameObject.GetComponent<Canvas>().sortingOrder = 4;
                    transform.GetChild(4).transform.gameObject.GetComponent<Canvas>().sortingOrder = 4;
                }
                else if (count > 5)
                {
                    // With six or more children, only the scale is reduced; positions and
                    // sortingOrder keep whatever values they had before.
                    transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localScale = new Vector2(0.5f, 0.5f);
                }
                else if (count == 2)
                {
                    // Child 0 plus one piece: the piece is scaled to 0.75 and placed at (0, 16)
                    // above child 0's centre.
                    transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localScale = new Vector2(0.75f, 0.75f);
                    transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(0f, 16f);
                    transform.GetChild(1).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                }
                // When i is 0, the scale line in the chosen branch has shrunk child 0 as well.
                // This restores it to full size, so only the children from index 1 up stay small.
                transform.gameObject.GetComponent<MyTile>().transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
            }
            else if (id == 0 && tileType != GameController.TileType.Destination)
            {
                transform.gameObject.GetComponent<MyTile>().transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector2(1.2f, 1.2f);
                transform.GetChild(0).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
            }
            else if (id == 0 && tileType == GameController.TileType.Destination)
            {
                // On the destination tile, Pointer components are indexed by the child index i, so
                // each child is expected to carry exactly one Pointer, in the same order as the
                // children.
                Pointer[] pointers = gameObject.GetComponentsInChildren<Pointer>();
                // z1–z4 are refreshed from the board's current rotation before any rotation below
                // reads them; this happens on every pass of the loop.
                pointersPVP();
                // The id of the piece at index i selects both its rotation and, for counts of 2 to
                // 4, the layout positions.
                int currentID = pointers[i].id;
                // A single piece is centred at the tile origin at scale 0.75.
                if (count == 1)
                {
                    transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localScale = new Vector2(0.75f, 0.75f);
                    transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(0f, 0f);
                    transform.GetChild(0).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                    // Rotation table: outside PVP, id 1 gets -90, id 2 gets 90 in two-player games
                    // and 0 otherwise, id 3 gets 90, and any other id gets -180. PVP uses z1, z3,
                    // z2 and z4 for the same cases. With the board at 0°, pointersPVP gives -90,
                    // 0, 90 and 180, which match the fixed angles (180 and -180 are the same
                    // rotation).
                    if (currentID == 1)
                    {
                        if (GameController.Instance.gameType == GameController.GameType.PVP)
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z1);
                        }
                        else
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, -90);
                        }
                    }
                    else if (currentID == 2)
                    {
                        // In two-player games, id 2 takes the same angle as id 3 (z3 or 90) rather
                        // than the four-player angle.
                        if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
                        {
                            if (GameController.Instance.gameType == GameController.GameType.PVP)
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z3);
                            }
                            else
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 90);
                            }
                        }
                        else
                        {
                            if (GameController.Instance.gameType == GameController.GameType.PVP)
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z2);
                            }
                            else
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 0);
                            }
                        }


                    }
                    else if (currentID == 3)
                    {
                        if (GameController.Instance.gameType == GameController.GameType.PVP)
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z3);
                        }
                        else
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 90);
                        }
                    }
                    else
                    {
                        if (GameController.Instance.gameType == GameController.GameType.PVP)
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z4);
                        }
                        else
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, -180f);
                        }
                    }
                }
                else if (count == 2)
                {
                    // Two pieces are stacked vertically at y = ±30 (±35 for some ids), both at
                    // scale 0.7. The x offset follows the piece's id: -20 for ids 1 and 3, 0 for
                    // id 2 in two-player games, and -30 otherwise.
                    transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localScale = new Vector2(0.7f, 0.7f);
                    transform.GetChild(i).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                    if (currentID == 1)
                    {
                        if (GameController.Instance.gameType == GameController.GameType.PVP)
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z1);
                        }
                        else
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, -90);
                        }
                        // Positions use fixed child indexes 0 and 1, so the layout is decided by
                        // the id of whichever piece is at index i on that pass.
                        transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-20, 30);
                        transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-20, -30f);
                    }
                    else if (currentID == 2)
                    {
                        if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
                        {
                            if (GameController.Instance.gameType == GameController.GameType.PVP)
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z3);

                            }
                            else
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 90);
                            }
                            transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(0, 30);
                            transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(0, -30f);

                        }
                        else
                        {
                            if (GameController.Instance.gameType == GameController.GameType.PVP)
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z2);
                            }
                            else
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 0);
                            }
                            transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-30f, 35);
                            transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-30f, -35f);
                        }


                    }
                    else if (currentID == 3)
                    {
                        if (GameController.Instance.gameType == GameController.GameType.PVP)
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z3);

                        }
                        else
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 90);
                        }
                        transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-20, 30);
                        transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-20, -30f);

                    }
                    else
                    {
                        if (GameController.Instance.gameType == GameController.GameType.PVP)
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z4);

                        }
                        else
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, -180f);
                        }
                        transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-30, 35);
                        transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-30f, -35f);

                    }


                }
                else if (count == 3)
                {
                    // Three pieces at scale 0.6: children 0 and 1 form a vertical pair, and child
                    // 2 sits beside them with sortingOrder 4 so it draws over the pair.
                    transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localScale = new Vector2(0.6f, 0.6f);
                    transform.GetChild(0).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                    transform.GetChild(1).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                    transform.GetChild(2).transform.gameObject.GetComponent<Canvas>().sortingOrder = 4;
                    if (currentID == 1)
                    {
                        if (GameController.Instance.gameType == GameController.GameType.PVP)
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z1);
                        }
                        else
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, -90);
                        }
                        // For id 1, the pair sits at x = 20 and the third piece at x = -20, which
                        // mirrors the layouts used for ids 2 to 4.
                        transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(20, 25);
                        transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(20, -25f);
                        transform.GetChild(2).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-20, 0);
                    }
                    else if (currentID == 2)
                    {
                        if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
                        {
                            if (GameController.Instance.gameType == GameController.GameType.PVP)
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z3);

                            }
                            else
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 90);
                            }
                            // In two-player games, id 2 uses its own x values (0 for the pair, -40
                            // for the third piece), separate from both id 3 and the four-player id
                            // 2 layout.
                            transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(0, 30);
                            transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(0, -30f);
                            transform.GetChild(2).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-40, 0);
                        }
                        else
                        {
                            if (GameController.Instance.gameType == GameController.GameType.PVP)
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z2);
                            }
                            else
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 0);
                            }
                            transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-30f, 30);
                            transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-30f, -35f);
                            transform.GetChild(2).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(0f, 0);
                        }


                    }
                    else if (currentID == 3)
                    {
                        if (GameController.Instance.gameType == GameController.GameType.PVP)
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z3);

                        }
                        else
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 90);
                        }
                        transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-30f, 25);
                        transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-30f, -25f);
                        transform.GetChild(2).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);

                    }
                    else
                    {
                        if (GameController.Instance.gameType == GameController.GameType.PVP)
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z4);

                        }
                        else
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, -180f);
                        }
                        transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-30, 30);
                        transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-30f, -30f);
                        transform.GetChild(2).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(0f, 0);
                    }


                }
                else if (count == 4)
                {
                    // Four pieces in a 2×2 grid at half scale, with children 2 and 3 drawn above 0
                    // and 1. A destination tile with five or more children matches no branch here,
                    // so those children are left as they were.
                    transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localScale = new Vector2(0.5f, 0.5f);
                    transform.GetChild(0).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                    transform.GetChild(1).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                    transform.GetChild(2).transform.gameObject.GetComponent<Canvas>().sortingOrder = 4;
                    transform.GetChild(3).transform.gameObject.GetComponent<Canvas>().sortingOrder = 4;
                    if (currentID == 1)
                    {
                        if (GameController.Instance.gameType == GameController.GameType.PVP)
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z1);

                        }
                        else
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, -90);
                        }
                        transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(20, 25);
                        transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(20, -25f);
                        transform.GetChild(2).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-25f, 25);
                        transform.GetChild(3).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-25f, -25);
                    }
                    else if (currentID == 2)
                    {
                        if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
                        {
                            if (GameController.Instance.gameType == GameController.GameType.PVP)
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z3);

                            }
                            else
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 90);
                            }
                        }
                        else
                        {
                            if (GameController.Instance.gameType == GameController.GameType.PVP)
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z2);
                            }
                            else
                            {
                                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 0);
                            }

                        }
                        // For id 2, the same grid positions are used in two- and four-player
                        // games; only the rotation differs between those modes.
                        transform.GetChild(3).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(7, 25);
                        transform.GetChild(2).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(7, -25f);
                        transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-35f, 25f);
                        transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-35f, -25f);

                    }
                    else if (currentID == 3)
                    {
                        if (GameController.Instance.gameType == GameController.GameType.PVP)
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z3);

                        }
                        else
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 90);
                        }
                        // For id 3, the grid is shifted left, with the pair of children 0 and 1 at
                        // x = -40 instead of -35.
                        transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-40, 25);
                        transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-40f, -25f);
                        transform.GetChild(2).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(7f, 25);
                        transform.GetChild(3).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(7f, -25f);

                    }
                    else
                    {
                        if (GameController.Instance.gameType == GameController.GameType.PVP)
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, z4);

                        }
                        else
                        {
                            transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, -180f);
                        }
                        transform.GetChild(2).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(7, 25);
                        transform.GetChild(3).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(7, -25f);
                        transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-35f, 25);
                        transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-35f, -25f);

                    }
                }

            }
            else if (count == 1)
            {
                // Default tiles with one piece: scale 0.75 at (0, 16), drawn with sortingOrder 3.
                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localScale = new Vector2(0.75f, 0.75f);
                transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(0, 16);
                transform.GetChild(0).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
            }
            else if (count == 2)
            {
                // Two pieces side by side at x = +20 and -20 on the y = 16 row, each at scale 0.6.
                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localScale = new Vector2(0.6f, 0.6f);
                transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(20, 16);
                transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-20, 16);
                transform.GetChild(0).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                transform.GetChild(1).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
            }
            else if (count == 3)
            {
                // Three pieces: children 0 and 1 on the top row at y = 26.5, and child 2 centred
                // below at (0, -3.5) with sortingOrder 4 so it draws on top.
                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localScale = new Vector2(0.6f, 0.6f);
                transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-20, 26.5f);
                transform.GetChild(2).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(0, -3.5f);
                transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(20, 26.5f);
                transform.GetChild(0).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                transform.GetChild(1).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                transform.GetChild(2).transform.gameObject.GetComponent<Canvas>().sortingOrder = 4;
            }
            else if (count == 4)
            {
                // Four pieces in a 2×2 grid: children 0 and 1 on top at y = 26.5, and children 2
                // and 3 below at y = -3.5, with the lower row drawn above.
                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localScale = new Vector2(0.5f, 0.5f);
                transform.GetChild(1).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-20, 26.5f);
                transform.GetChild(2).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-20, -3.5f);
                transform.GetChild(3).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(20, -3.5f);
                transform.GetChild(0).transform.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(20, 26.5f);
                transform.GetChild(0).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                transform.GetChild(1).transform.gameObject.GetComponent<Canvas>().sortingOrder = 3;
                transform.GetChild(2).transform.gameObject.GetComponent<Canvas>().sortingOrder = 4;
                transform.GetChild(3).transform.gameObject.GetComponent<Canvas>().sortingOrder = 4;
            }
            else if (count > 4)
            {
                // With five or more pieces, only the scale is reduced to 0.5; positions stay where
                // earlier layouts put them.
                transform.GetChild(i).transform.gameObject.GetComponent<RectTransform>().localScale = new Vector2(0.5f, 0.5f);
            }
        }
        

    }
    /// <summary>
    /// Sets z1–z4 so that destination pieces counter-rotate against the board. Each value equals
    /// its 0° angle minus the board angle, wrapped into range. Example: with the board at 90°, the
    /// 0° set of -90, 0, 90 and 180 becomes 180, -90, 0 and 90.
    /// </summary>
    private void pointersPVP()
    {
        // The angle is truncated to an int, so only exact multiples of 90 match a case. A value
        // such as 89.9 becomes 89, hits default, and leaves z1–z4 at their previous values, which
        // start at 0.
        int eulerAngleZ = (int)GameController.Instance.gameBoard.transform.eulerAngles.z;
        switch (eulerAngleZ)
        {
            case -90:
                z1 = 0;
                z2 = 90;
                z3 = 180;
                z4 = -90;
                break;
            case 0:
                z1 = -90;
                z2 = 0;
                z3 = 90;
                z4 = 180;
                break;
            case 90:
                z1 = 180;
                z2 = -90;
                z3 = 0;
                z4 = 90;
                break;
            case 180:
                z1 = 90;
                z2 = 180;
                z3 = -90;
                z4 = 0;
                break;
            // 270 is the same orientation as -90, so it uses the same angle set.
            case 270:
                z1 = 0;
                z2 = 90;
                z3 = 180;
                z4 = -90;
                break;
            default:
                break;
        }
    }
}
