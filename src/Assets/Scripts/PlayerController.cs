/*
 * Moves the player one tile at a time over the tile map from clicks or keys, marks unrevealed
 * tiles, and applies what the entered tile holds: an exit builds a new floor, an unrevealed trap
 * costs a hit point. Update reads input only while no menu is open and the player is alive,
 * resolves a single target tile, then either plays a bump animation or commits the move, and
 * finally animates the sprite and sets its blink. At zero hit points the Die coroutine waits for a
 * click or move key, then restarts from floor 0 on a new map.
 */
using UnityEngine;

namespace IxdaRel {
    public class PlayerController : MonoBehaviour
    {
        [SerializeField]
        TileMap tileMap;

        [SerializeField]
        TileMapController tileMapController;

        [SerializeField]
        Camera camera;

        [SerializeField]
        SpriteRenderer spriteRenderer;

        [SerializeField]
        Player player;

        [SerializeField]
        GraphicsSettings graphicsSettings;

        [SerializeField]
        InputSettings inputSettings;

        [SerializeField]
        TileSprites sprites;

        [SerializeField]
        Menus menus;

        /// <summary>
        /// Current tile; the rendered position trails it while the slide animation runs.
        /// </summary>
        Vector2Int point;

        /// <summary>
        /// Time of the last move or bump; both the animation and the blink phase are measured from
        /// it.
        /// </summary>
        float timeLastMoved;

        bool isAnimatingBlockedMovement = false;

        /// <summary>
        /// The old tile after a move, where the slide starts, or the blocked tile after a bump.
        /// </summary>
        Vector2Int animateToPoint;

        void Start()
        {
            point = new Vector2Int(0, 0);
            // Revealed at start, so the start tile can never count as an unrevealed trap.
            tileMap.tiles[point.x, point.y].isRevealed = true;
        }

        System.Collections.IEnumerator Die() {
            // Skips the rest of the current frame, where the press that caused the fatal move
            // still reads as down and would end the wait at once.
            yield return null;
            while (
                !Input.GetMouseButtonDown(0) &&
                !Input.GetMouseButtonDown(1) &&
                (!inputSettings.shouldUseDefaultMoveKeys || (
                    !Input.GetKeyDown(KeyCode.W) &&
                    !Input.GetKeyDown(KeyCode.A) &&
                    !Input.GetKeyDown(KeyCode.S) &&
                    !Input.GetKeyDown(KeyCode.D) &&
                    !Input.GetKeyDown(KeyCode.LeftArrow) &&
                    !Input.GetKeyDown(KeyCode.UpArrow) &&
                    !Input.GetKeyDown(KeyCode.RightArrow) &&
                    !Input.GetKeyDown(KeyCode.DownArrow))
                ) &&
                (inputSettings.shouldUseDefaultMoveKeys || (
                    !Input.GetKeyDown(inputSettings.moveUpKey) &&
                    !Input.GetKeyDown(inputSettings.moveDownKey) &&
                    !Input.GetKeyDown(inputSettings.moveLeftKey) &&
                    !Input.GetKeyDown(inputSettings.moveRightKey))
                )
            ) {
                yield return null;
            }
            // Reset happens only after the wait; until hitPoints is positive again Update returns
            // early.
            player.hitPoints = 3;
            player.floor = 0;
            point = new Vector2Int(0, 0);
            tileMapController.Generate(point);
            tileMap.tiles[point.x, point.y].isRevealed = true;
            yield return null;
        }
        
        void Update()
        {
            // The sprite follows the color mode and is assigned only when it differs.
            if (spriteRenderer.sprite != sprites.playerSprites[graphicsSettings.colorMode]) {
                spriteRenderer.sprite = sprites.playerSprites[graphicsSettings.colorMode];
            }
            
            // While dead or in a menu, movement, marking and the sprite animation all stop.
            if (player.hitPoints <= 0 || menus.menuType != MenuType.None)
                return;

            Vector2Int movePoint = point;

            // Marking runs on a right click or while a flag key is held; a held key marks the tile
            // under the cursor on every frame.
            if (Input.GetMouseButtonDown(1) ||
                (!inputSettings.shouldUseDefaultMoveKeys && (Input.GetKey(inputSettings.flagExclamationMarkKey) || Input.GetKey(inputSettings.flagQuestionMarkKey))) ||
                (inputSettings.shouldUseDefaultMoveKeys && (Input.GetKey(KeyCode.Alpha1) || Input.GetKey(KeyCode.Alpha2)))
            ) {

                Vector3 mousePosition = Input.mousePosition;
                // Depth for ScreenToWorldPoint; x and y then give the world point under the
                // cursor.
                mousePosition.z = 10f;

                Vector3 mouseWorldPosition = camera.ScreenToWorldPoint(mousePosition);

                // Adding 0.5 before flooring picks the nearest tile center: x = 2.6 gives 3, x =
                // 2.4 gives 2.
                Vector2Int markPoint = new(Mathf.FloorToInt(mouseWorldPosition.x + 0.5f), Mathf.FloorToInt(mouseWorldPosition.y + 0.5f));

                // Only unrevealed tiles inside the map can be marked.
                if (markPoint.x >= 0 && markPoint.y >= 0 && markPoint.x < TileMap.ColumnCount && markPoint.y < TileMap.RowCount && !tileMap.tiles[markPoint.x, markPoint.y].isRevealed) {

                    if ((!inputSettings.shouldUseDefaultMoveKeys && Input.GetKey(inputSettings.flagExclamationMarkKey)) || (inputSettings.shouldUseDefaultMoveKeys && Input.GetKey(KeyCode.Alpha1))) {

                        // A held flag key sets its mark directly: the first key gives mark 0, the
                        // second mark 1.
                        tileMap.tiles[markPoint.x, markPoint.y].isMarked = true;
                        tileMap.tiles[markPoint.x, markPoint.y].markIndex = 0;
                    
                    } else if ((!inputSettings.shouldUseDefaultMoveKeys && Input.GetKey(inputSettings.flagQuestionMarkKey)) || (inputSettings.shouldUseDefaultMoveKeys && Input.GetKey(KeyCode.Alpha2))) {
                        
                        tileMap.tiles[markPoint.x, markPoint.y].isMarked = true;
                        tileMap.tiles[markPoint.x, markPoint.y].markIndex = 1;
                    
                    } else if (!tileMap.tiles[markPoint.x, markPoint.y].isMarked) {
                        
                        // A plain right click cycles the tile: unmarked, then mark 0, then mark 1,
                        // then unmarked again.
                        tileMap.tiles[markPoint.x, markPoint.y].isMarked = true;
                        tileMap.tiles[markPoint.x, markPoint.y].markIndex = 0;
                    
                    } else if (tileMap.tiles[markPoint.x, markPoint.y].markIndex < 1) {
                        
                        tileMap.tiles[markPoint.x, markPoint.y].markIndex++;
                    
                    } else {
                        
                        tileMap.tiles[markPoint.x, markPoint.y].isMarked = false;
                    
                    }

                }

            } else if (Input.GetMouseButtonDown(0)) {

                Vector3 mousePosition = Input.mousePosition;
                mousePosition.z = 10f;

                Vector3 mouseWorldPosition = camera.ScreenToWorldPoint(mousePosition);

                Vector2Int movePointAttempt = new(Mathf.FloorToInt(mouseWorldPosition.x + 0.5f), Mathf.FloorToInt(mouseWorldPosition.y + 0.5f));

                Vector2Int deltaPoint = movePointAttempt - point;

                // Clicks move only to an in-bounds tile one orthogonal step away: from (2,3), a
                // click on (3,3) is accepted, while (3,4) at distance 2 is ignored.
                if (Mathf.Abs(deltaPoint.x) + Mathf.Abs(deltaPoint.y) == 1 &&
                    movePointAttempt.x >= 0 && movePointAttempt.y >= 0 && movePointAttempt.x < TileMap.ColumnCount && movePointAttempt.y < TileMap.RowCount) {
                    movePoint = movePointAttempt;
                }
                
            } else if (inputSettings.shouldUseDefaultMoveKeys) {

                // One direction per frame, checked right, up, left, down; the map bounds are
                // checked below.
                if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)) {
                    movePoint.x++;
                } else if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow)) {
                    movePoint.y++;
                } else if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)) {
                    movePoint.x--;
                } else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow)) {
                    movePoint.y--;
                }

            } else {

                if (Input.GetKeyDown(inputSettings.moveRightKey)) {
                    movePoint.x++;
                } else if (Input.GetKeyDown(inputSettings.moveUpKey)) {
                    movePoint.y++;
                } else if (Input.GetKeyDown(inputSettings.moveLeftKey)) {
                    movePoint.x--;
                } else if (Input.GetKeyDown(inputSettings.moveDownKey)) {
                    movePoint.y--;
                }

            }

            if (movePoint != point) {

                // Leaving the map or entering a tile with mark 0 is blocked; mark 1 does not
                // block.
                if ((movePoint.x < 0 || movePoint.x >= TileMap.ColumnCount || movePoint.y < 0 || movePoint.y >= TileMap.RowCount) ||
                (tileMap.tiles[movePoint.x, movePoint.y].isMarked && tileMap.tiles[movePoint.x, movePoint.y].markIndex == 0)) {

                    timeLastMoved = Time.time;

                    // A bump keeps point and starts the blocked animation toward the refused tile.
                    isAnimatingBlockedMovement = true;

                    animateToPoint = movePoint;

                } else {

                    isAnimatingBlockedMovement = false;

                    // Flags the tile being left; the blink below then drops the fast trap-hit
                    // flash for it.
                    tileMap.tiles[point.x, point.y].wasLeft = true;

                    // Reveals at most one exit next to the new tile, the first found checking
                    // right, left, up, then down.
                    if (movePoint.x + 1 < TileMap.ColumnCount && tileMap.tiles[movePoint.x + 1, movePoint.y].isExit) {
                        tileMap.tiles[movePoint.x + 1, movePoint.y].isRevealed = true;
                    } else if (movePoint.x - 1 >= 0 && tileMap.tiles[movePoint.x - 1, movePoint.y].isExit) {
                        tileMap.tiles[movePoint.x - 1, movePoint.y].isRevealed = true;
                    } else if (movePoint.y + 1 < TileMap.RowCount && tileMap.tiles[movePoint.x, movePoint.y + 1].isExit) {
                        tileMap.tiles[movePoint.x, movePoint.y + 1].isRevealed = true;
                    } else if (movePoint.y - 1 >= 0 && tileMap.tiles[movePoint.x, movePoint.y - 1].isExit) {
                        tileMap.tiles[movePoint.x, movePoint.y - 1].isRevealed = true;
                    }

                    timeLastMoved = Time.time;

                    // The slide starts from the old tile.
                    animateToPoint = point;

                    point = movePoint;

                    if (tileMap.tiles[point.x, point.y].isExit) {
                        // Entering an exit builds a new map from the current point and raises the
                        // floor.
                        tileMapController.Generate(point);
                        player.floor++;
                    } else if (tileMap.tiles[point.x, point.y].index == TileIndex.Trap && !tileMap.tiles[point.x, point.y].isRevealed) {
                        // Only an unrevealed trap hurts; the reveal below runs after this check,
                        // so re-entering the same trap costs nothing.
                        player.hitPoints--;
                        if (player.hitPoints <= 0) {
                            // Die waits across frames; the early return above blocks input
                            // meanwhile.
                            StartCoroutine(Die());
                        }
                    }
                    tileMap.tiles[point.x, point.y].isRevealed = true;
                }

            }

            if (isAnimatingBlockedMovement) {

                // The bump starts halfway toward the blocked tile at t = 0.5 and returns to the
                // current tile by t = 1, about 0.26 s later; Vector3.Lerp clamps t.
                float lerpValue = ((Time.time - timeLastMoved) * 1.9f) + 0.5f;

                if (lerpValue > 1f) {
                    isAnimatingBlockedMovement = false;
                }

                Vector3 transformPosition = Vector3.Lerp(
                    new Vector3(animateToPoint.x, animateToPoint.y, 0f),
                    new Vector3(point.x, point.y, 0f),
                    lerpValue
                );

                // Rounding to half tiles makes the bump a jump: with point x 2 and blocked x 3, x
                // shows 2.5 until t reaches 0.75, then 2.
                transformPosition.x = Mathf.Round(transformPosition.x * 2f) / 2f;
                transformPosition.y = Mathf.Round(transformPosition.y * 2f) / 2f;

                transform.position = transformPosition;

            } else {

                // The slide reaches the new tile after 1 / 17.25, about 0.058 s; later t is
                // clamped at 1, so the sprite rests on point.
                float lerpValue = ((Time.time - timeLastMoved) * 17.25f) + 0.0f;

                Vector3 transformPosition = Vector3.Lerp(
                    new Vector3(animateToPoint.x, animateToPoint.y, 0f),
                    new Vector3(point.x, point.y, 0f),
                    lerpValue
                );

                // Positions snap to eighths of a tile during the slide.
                transformPosition.x = Mathf.Round(transformPosition.x * 8f) / 8f;
                transformPosition.y = Mathf.Round(transformPosition.y * 8f) / 8f;

                transform.position = transformPosition;

            }

            // The sprite blinks on a trap tile or on a tile next to traps; elsewhere it is solid
            // white.
            if (tileMap.tiles[point.x, point.y].numberOfTraps > 0 || tileMap.tiles[point.x, point.y].index == TileIndex.Trap) {

                if (tileMap.tiles[point.x, point.y].index == TileIndex.Trap &&
                    Time.time - timeLastMoved < 0.9f &&
                    !tileMap.tiles[point.x, point.y].wasLeft
                ) {
                    // Just-entered trap: for 0.9 s after arriving, a 0.5 s cycle, hidden for its
                    // first 0.25 s.
                    spriteRenderer.color = (Time.time - timeLastMoved) % 0.5f < 0.25f ? Color.clear : Color.white;
                }
                else
                {
                    // Otherwise a 2 s cycle, shown for one second and hidden for the next.
                    spriteRenderer.color = (Time.time - timeLastMoved) % 2f < 1f ? Color.white : Color.clear;
                }

            } else {
                spriteRenderer.color = Color.white;
            }
        }
    }
}
