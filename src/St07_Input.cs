/*
 * Holds a row of cycling inputs shown as a sprite, color, position or rotation. It compares their
 * concatenated values with answer_text and raises the clear or faild event.
 */
using UnityEngine;
using UnityEngine.Events;

public class St07_Input : MonoBehaviour {
  public enum Mode { Sprite, Color, Position, Rotation }

  [SerializeField]
  private Mode mode;
  [SerializeField]
  private GameObject[] input_objs;
  [SerializeField]
  private SpriteController[] change_sprt;
  [SerializeField]
  private Vector3[] change_transform;
  [SerializeField]
  private Color[] change_color;
  public string answer_text;
  public int input_max;
  public bool autocheck;
  private bool clear_flg;
  [SerializeField]
  private UnityEvent clear;
  [SerializeField]
  private UnityEvent faild;

  /// <summary>
  /// Allocated in Start with one entry per input object.
  /// </summary>
  public int[] input_num { get; set; }

  void Start() {
    input_num = new int[input_objs.Length];
  }

  /// <summary>
  /// 100 runs the check and 101 resets. Any other number is an input index whose value cycles from
  /// 0 to input_max - 1; with input_max 3 it goes 0, 1, 2, 0.
  /// </summary>
  public void ToggleInput(int num) {
    if (num == 100) {
      ToggleCheck();
    } else if (num == 101) {
      TenkeyReset();
    } else {
      if (input_num[num] == input_max - 1) input_num[num] = 0;
      else input_num[num]++;
      ToggleElement(num);
      if (autocheck) ToggleCheck();
    }
  }
  /// <summary>
  /// The active mode's array is indexed by the value, so it needs at least input_max entries.
  /// </summary>
  void ToggleElement(int num) {
    if (mode == Mode.Sprite) {
      input_objs[num].GetComponent<SpriteController>().ChangeNum(input_num[num]);
    } else if (mode == Mode.Color) {
      input_objs[num].GetComponent<SpriteRenderer>().color = change_color[input_num[num]];
    } else if (mode == Mode.Position) {
      input_objs[num].transform.localPosition = change_transform[input_num[num]];
    } else if (mode == Mode.Rotation) {
      input_objs[num].transform.localEulerAngles = change_transform[input_num[num]];
    }
  }
  public void TenkeyReset() {
    for (int i = 0; i < input_num.Length; i++) input_num[i] = 0;
    for (int i = 0; i < input_objs.Length; i++) {
      if (mode == Mode.Sprite) {
        input_objs[i].GetComponent<SpriteController>().ChangeNum(0);
      } else if (mode == Mode.Color) {
        input_objs[i].GetComponent<SpriteRenderer>().color = change_color[0];
      } else if (mode == Mode.Position) {
        input_objs[i].transform.localPosition = change_transform[0];
      } else if (mode == Mode.Rotation) {
        input_objs[i].transform.localEulerAngles = change_transform[0];
      }
    }
  }
  /// <summary>
  /// Values are joined without separators, so {1, 0, 2} gives "102". After a match, input colliders
  /// are disabled and clear_flg stops any further checks.
  /// </summary>
  public void ToggleCheck() {
    string text = string.Empty;
    if (clear_flg) return;
    for (int i = 0; i < input_num.Length; i++) {
      text += input_num[i];
    }
    if (text == answer_text) {
      for (int i = 0; i < input_objs.Length; i++) {
        if (input_objs[i].GetComponent<Collider>() != null)
          input_objs[i].GetComponent<Collider>().enabled = false;
      }
      clear.Invoke();
      clear_flg = true;
    } else {
      faild.Invoke();
    }
  }
}
