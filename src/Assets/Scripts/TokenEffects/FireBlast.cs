/*
 * Clears a 5x5 patch of the puzzle board around the spot most crowded with blocks, with explosions
 * and a board shake. Start caches the board and sizes the score grid, then calls RequestEffect.
 * DoEffect scores every interior cell and picks one top scorer at random. It then spawns
 * explosions over that cell's patch, removes the blocks there, shakes the board and ends with
 * EndEffect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FireBlast : TokenEffect {
  public GameObject explosion0Prefab;
  public GameObject explosion1Prefab;
  public AudioClip sfxFireBlast;

  PuzzleBoard myBoard;
  /// <summary>
  /// Indexed [column, row]; each scored cell starts at zero and gains at most nine, so scores run 0
  /// to 9.
  /// </summary>
  int[,] myValues;  // big enough to hold all of the usable cells in the board

  /// <summary>
  /// Holds every cell tied for the current best score; it is cleared whenever a higher score
  /// appears.
  /// </summary>
  List<Point2> candidates = new List<Point2>();  // cells with the max number of blocks next to it

  void Awake() {
    text = Localization.GetTranslation("TOKEN_NAME_FIREBLAST");
  }

  void Start() {
    myBoard = PuzzleBoard.Instance;
    myValues = new int[PuzzleBoard.NCOL, PuzzleBoard.NROW];
    RequestEffect();
  }

  protected override IEnumerator DoEffect() {
    if (audio.volume > 0.0f) {  // not muted
      audio.PlayOneShot(sfxFireBlast);
    }

    // Find all cells on the board with max surrounding blocks
    int endJ = PuzzleBoard.NROW - 2;
    int endI = PuzzleBoard.NCOL - 2;

    int max = 0;  // max number of surrounding blocks
    Block block;

    // The 2..N-3 bounds keep the whole 5x5 patch on the grid: with NCOL of 10, i runs 2 to 7, so a
    // patch centred on column 7 spans columns 5 to 9.
    for (int j = 2; j < endJ; ++j) {
      for (int i = 2; i < endI; ++i) {
        if (myBoard.GetBlockAt(i - 1, j)) ++myValues[i, j];
        if (myBoard.GetBlockAt(i - 1, j + 1)) ++myValues[i, j];
        if (myBoard.GetBlockAt(i, j + 1)) ++myValues[i, j];
        if (myBoard.GetBlockAt(i + 1, j + 1)) ++myValues[i, j];
        if (myBoard.GetBlockAt(i + 1, j)) ++myValues[i, j];
        if (myBoard.GetBlockAt(i + 1, j - 1)) ++myValues[i, j];
        if (myBoard.GetBlockAt(i, j - 1)) ++myValues[i, j];
        if (myBoard.GetBlockAt(i - 1, j - 1)) ++myValues[i, j];
        // The ninth check looks two rows back from the cell, outside the 3x3 ring.
        if (myBoard.GetBlockAt(i, j - 2)) ++myValues[i, j];

        // Cells with a zero score never become candidates, so a board with no blocks in range
        // leaves the list empty and skips the blast.
        if (myValues[i, j] > 0) {
          if (myValues[i, j] > max) {
            max = myValues[i, j];
            candidates.Clear();
            candidates.Add(new Point2(i, j));
          } else if (myValues[i, j] == max) {  // same # of surrounding blocks
            candidates.Add(new Point2(i, j));
          }
        }
      }
    }

    // pick candidate
    if (candidates.Count > 0) {
      // The integer overload excludes its upper bound, so idx is always a valid index.
      int idx = UnityEngine.Random.Range(0, candidates.Count);
      int candi = candidates[idx].x;
      int candj = candidates[idx].y;
      Vector3 blockPos = Vector3.zero;

      for (int j = candj - 2; j <= candj + 2; ++j) {
        for (int i = candi - 2; i <= candi + 2; ++i) {
          blockPos = myBoard.GridToPuzzleSpace(i, j);
          Instantiate(explosion0Prefab, blockPos - Vector3.forward,
            explosion0Prefab.transform.rotation);
          Instantiate(explosion1Prefab, blockPos - Vector3.forward, Quaternion.identity);
          // Yielding once per cell spreads the 25 explosion pairs over 25 frames.
          yield return 0;
        }
      }

      yield return new WaitForSeconds(0.5f);

      // Destroy all surrounding blocks (even candidates!)
      for (int j = candj - 2; j <= candj + 2; ++j) {
        for (int i = candi - 2; i <= candi + 2; ++i) {
          block = myBoard.GetBlockAt(i, j);
          if (block) {
            // Each removed block raises one BlockCrashedMessage before it leaves the board.
            new BlockCrashedMessage(block.type, 1, 0);
            myBoard.RemoveBlock(block);
            yield return 0;
          }
        }
      }
    }

    // The shake runs even when no candidate was found.
    PuzzleBoard.Instance.SendMessage("Shake", 0.4f);
    PuzzleUFO.Instance.state = PuzzleUFO.State.Unstable;
    yield return new WaitForSeconds(PuzzleBoard.Instance.shakeDuration);

    EndEffect();
  }

  /// <summary>
  /// Drops the board reference and the candidates, and passes 2 seconds to DelayedDestroy.
  /// </summary>
  public override void CleanUp() {
    myBoard = null;
    candidates.Clear();
    StartCoroutine(DelayedDestroy(2f));
  }
}
