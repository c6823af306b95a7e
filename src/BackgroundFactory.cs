/*
 * Builds an endless row of bricks from this object's children: children active at start form the
 * initial row, sorted left to right, and inactive ones form a pool. Every physics step returns
 * bricks far behind the camera to the pool, then places random pooled bricks one width apart ahead
 * of it until the draw distance is covered. Reset restores the initial row and reruns Start.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BackgroundFactory : MonoBehaviour {

  public float draw_distance;
  public float recycle_distance;
  public float brick_width;
  public Camera cam;
  
  private List<Transform> _pool;
  /// <summary>
  /// Bricks in placement order, so the head is the leftmost brick still shown.
  /// </summary>
  private Queue<Transform> _inUse;
  private Vector3 _nextPos;
  private List<BrickStartInfo> _startStateInfo;
  private class BrickStartInfo {
    public Transform brick;
    public Vector3 position;
  }

  // Use this for initialization
  void Start () {
    _pool = new List<Transform>(); 
    List<Transform> initialBricks = new List<Transform>();

    for(int i = 0; i < transform.childCount; i++) {
      if(transform.GetChild(i).gameObject.activeSelf) {
        initialBricks.Add(transform.GetChild(i));
      } else {
        _pool.Add(transform.GetChild(i));
      }
    }

    initialBricks.Sort(delegate(Transform t1, Transform t2) {
      return t1.position.x.CompareTo(t2.position.x);
    });

    _inUse = new Queue<Transform>(initialBricks);

    _startStateInfo = new List<BrickStartInfo>();
    foreach(Transform t in initialBricks) {
      BrickStartInfo info = new BrickStartInfo();
      info.brick = t;
      info.position = t.position;
      _startStateInfo.Add(info);
    }

    // Relative to the factory, as its position is added below. Example: last brick at local x = 10
    // with width 2 gives 12.
    float lastInitialBrickXPos = -1 * brick_width;
    if(initialBricks.Count > 0) {
      lastInitialBrickXPos = initialBricks[initialBricks.Count - 1].localPosition.x + brick_width;
    }
    // With no initial bricks, the first brick is placed one width left of the factory.
    _nextPos = transform.position + new Vector3(lastInitialBrickXPos, 0, 0);

    PlaceBricksUntilDrawDistance();
  }

  void FixedUpdate() {
    RecycleUsedBricks();
    PlaceBricksUntilDrawDistance();
  }

  void PlaceBricksUntilDrawDistance() {
    Vector3 camPos = cam.transform.position;

    // Places bricks while the next slot's left edge is inside the draw distance. Example: camera x
    // 0, draw_distance 20, width 2 and next x 15 place bricks at 15, 17 and 19, then stop because
    // 21 gives an edge at 20.
    while(_nextPos.x - (brick_width/2) - camPos.x < draw_distance) {
      if(!PlaceRandomBrick()) {
        Debug.LogError("Not enough bricks on " + transform.name);
        break;
      }
    }
  }

  bool PlaceRandomBrick() {
    if(_pool.Count == 0) {
      return false;
    }

    int rand = UnityEngine.Random.Range(0, _pool.Count);
    Transform brick = _pool[rand];
    brick.gameObject.SetActive(true);
    // Each brick keeps its own height; only x and z come from the running position.
    _nextPos.y = brick.position.y;
    brick.position = _nextPos;
    _nextPos = _nextPos + new Vector3(brick_width, 0, 0);

    _inUse.Enqueue(brick);
    _pool.RemoveAt(rand);

    return true;
  }

  void RecycleUsedBricks() {
    Transform brick = _inUse.Peek();
    // Recycles while the oldest brick's right edge is more than recycle_distance behind the
    // camera. Example: camera x 30, brick x 10 and width 2 give 19, which is past a distance of
    // 15.
    while(cam.transform.position.x - (brick.position.x + brick_width/2) > recycle_distance) {
      _pool.Add(brick);
      brick.gameObject.SetActive(false);
      _inUse.Dequeue();
      brick = _inUse.Peek();
    }
  }

  public void Reset() {
    while(_inUse.Count > 0) {
      Transform brick = _inUse.Dequeue();
      _pool.Add(brick);
      brick.gameObject.SetActive(false);
    }

    foreach (BrickStartInfo info in _startStateInfo) {
      info.brick.position = info.position;
      info.brick.gameObject.SetActive(true);
    }

    // Start rebuilds the pool and queue from which children are active, so the reactivated initial
    // bricks become the row again and the pool filled above is replaced.
    Start();
  }
}
