/*
 * Tests the keypad and combination-lock behaviours by building each in a scene named Test through
 * Engine.Load, filling its fields by name with Scene.Set and calling TenkeyInput or ToggleInput
 * through dynamic. The clear and faild handlers are Scene.Counter objects over one-element arrays,
 * so each assertion reads how many times each one fired. As the inputs show, key 101 empties the
 * input and 100 checks it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LockTests
{
    /// <summary>
    /// xUnit makes a new instance for each test case, so this reset runs before every one of them.
    /// </summary>
    public LockTests()
    {
        Engine.Reset();
    }

    /// <summary>
    /// Builds a three-digit pad whose answer is 374, with three Num sprites as its display and no
    /// key objects. The pad is set only inside the load callback, which the tests rely on having
    /// run by the time Load returns.
    /// </summary>
    private static dynamic Keypad(Type type, bool autocheck, int[] clear, int[] faild, Action on_faild = null)
    {
        dynamic pad = null;
        Engine.Load("Test", () =>
        {
            pad = new GameObject("Input").AddComponent(type);
            Scene.Set(pad, "display_num", Enumerable.Range(0, 3).Select(i => Scene.Add<SpriteRenderer>("Num" + i).gameObject).ToArray());
            Scene.Set(pad, "tenkey_obj", new GameObject[0]);
            Scene.Set(pad, "answer_text", "374");
            Scene.Set(pad, "input_max", 3);
            Scene.Set(pad, "autocheck", autocheck);
            Scene.Set(pad, "clear", Scene.Counter(clear));
            Scene.Set(pad, "faild", Scene.Counter(faild, on_faild));
        });
        return pad;
    }

    /// <summary>
    /// The number of display sprites enabled is the number of digits the pad shows.
    /// </summary>
    private static int Lit(dynamic pad)
    {
        GameObject[] display = pad.display_num;
        return display.Count(o => o.GetComponent<SpriteRenderer>().enabled);
    }

    [Theory]
    [InlineData(typeof(Gimmic_Tenkey))]
    [InlineData(typeof(St01_Input))]
    public void Keypad_takes_digits_up_to_its_length_and_checks_on_100(Type type)
    {
        int[] clear = { 0 }, faild = { 0 };
        dynamic pad = Keypad(type, false, clear, faild);
        // 101 empties the pad first. 9 is dropped as a fourth digit, so 100 checks 123 against 374
        // and counts one faild.
        pad.TenkeyInput(101);
        foreach (int key in new[] { 1, 2, 3, 9, 100 }) pad.TenkeyInput(key);
        Assert.Equal("123", pad.input_text);
        Assert.Equal(3, Lit(pad));
        Assert.Equal(new[] { 0, 1 }, new[] { clear[0], faild[0] });

        // After emptying, no digit is lit. 374 and then 100 counts one clear, with faild left at
        // 1.
        pad.TenkeyInput(101);
        Assert.Equal(0, Lit(pad));
        foreach (int key in new[] { 3, 7, 4, 100 }) pad.TenkeyInput(key);
        Assert.Equal(new[] { 1, 1 }, new[] { clear[0], faild[0] });
    }

    [Theory]
    [InlineData(typeof(Gimmic_Tenkey))]
    [InlineData(typeof(St01_Input))]
    public void Keypad_in_autocheck_empties_a_wrong_code_before_faild(Type type)
    {
        int[] clear = { 0 }, faild = { 0 };
        string at_faild = null;
        dynamic pad = null;
        // The lambda captures pad, which is assigned once Keypad returns, so the handler reads the
        // pad's text at the moment faild fires.
        pad = Keypad(type, true, clear, faild, () => at_faild = pad.input_text);
        pad.TenkeyInput(101);
        // With autocheck, the third digit starts the check without 100. 375 is wrong, and an empty
        // at_faild shows the text was emptied before faild ran.
        foreach (int key in new[] { 3, 7, 5 }) pad.TenkeyInput(key);
        Assert.Equal(new[] { 0, 1 }, new[] { clear[0], faild[0] });
        Assert.Equal(string.Empty, at_faild);
        Assert.Equal(0, Lit(pad));

        // The right code clears as soon as its third digit is in.
        foreach (int key in new[] { 3, 7, 4 }) pad.TenkeyInput(key);
        Assert.Equal(1, clear[0]);
    }

    /// <summary>
    /// Each type runs with the modes its data names. Gimmic_ToggleObject gets no faild counter, so
    /// its faild checks and the repeated check at the end are skipped.
    /// </summary>
    [Theory]
    [InlineData(typeof(Gimmic_ToggleObject), "Color")]
    [InlineData(typeof(St02_Input), "Position")]
    [InlineData(typeof(St03_Input_02), "Sprite")]
    [InlineData(typeof(St05_Input), "Rotation")]
    [InlineData(typeof(St07_Input), "Sprite")]
    [InlineData(typeof(Gimmic_ToggleObject), "Sprite")]
    [InlineData(typeof(St02_Input), "Sprite")]
    [InlineData(typeof(St05_Input), "Sprite")]
    public void Combination_lock_cycles_each_element_and_clears_once_on_the_answer(Type type, string mode)
    {
        int[] clear = { 0 }, faild = { 0 };
        // Index 0, 1 and 2 of these arrays are the three states an element can show, and Shows
        // compares against them.
        Color[] colors = { new Color(0, 0, 0), new Color(1, 0, 0), Color.white };
        Vector3[] places = { Vector3.zero, new Vector3(1, 0), new Vector3(2, 0) };
        Sprite[] sprites = { new Sprite(), new Sprite(), new Sprite() };
        GameObject[] elements = new GameObject[3];
        dynamic lockset = null;
        Engine.Load("Test", () =>
        {
            for (int i = 0; i < 3; i++)
            {
                elements[i] = new GameObject("Element" + i);
                elements[i].AddComponent<Collider>();
                elements[i].AddComponent<SpriteRenderer>();
                elements[i].AddComponent<SpriteController>().sprites = sprites;
            }
            lockset = new GameObject("Input").AddComponent(type);
            Scene.Set(lockset, "mode", mode);
            Scene.Set(lockset, "input_objs", elements);
            Scene.Set(lockset, "change_color", colors);
            Scene.Set(lockset, "change_transform", places);
            Scene.Set(lockset, "answer_text", "201");
            Scene.Set(lockset, "input_max", 3);
            Scene.Set(lockset, "clear", Scene.Counter(clear));
            if (type != typeof(Gimmic_ToggleObject)) Scene.Set(lockset, "faild", Scene.Counter(faild));
        });
        Engine.Frame();

        // Presses on 0, 0, 1, 1 and 2 give states 2, 2, 1, which differ from the answer 201, so
        // 100 doesn't clear and every collider stays on.
        foreach (int key in new[] { 0, 0, 1, 1, 2, 100 }) lockset.ToggleInput(key);
        Assert.Equal(new[] { 2, 2, 1 }, (int[])lockset.input_num);
        Assert.Equal(0, clear[0]);
        Assert.True(elements.All(e => e.GetComponent<Collider>().enabled));
        if (type != typeof(Gimmic_ToggleObject)) Assert.Equal(1, faild[0]);

        // Rotation mode reuses the places array, read as Euler angles.
        void Shows(int i, int state)
        {
            switch (mode)
            {
                case "Color": Assert.Equal(colors[state], elements[i].GetComponent<SpriteRenderer>().color); break;
                case "Position": Assert.Equal(places[state], elements[i].transform.localPosition); break;
                case "Rotation": Assert.Equal(places[state], elements[i].transform.localEulerAngles); break;
                case "Sprite": Assert.Same(sprites[state], elements[i].GetComponent<SpriteRenderer>().sprite); break;
            }
        }
        // A third press on element 1 wraps its state from 2 back to 0.
        lockset.ToggleInput(1);
        Assert.Equal(new[] { 2, 0, 1 }, (int[])lockset.input_num);
        Shows(0, 2);
        Shows(1, 0);

        // A reset puts each element back to its first state, in what it shows too.
        lockset.ToggleInput(101);
        Assert.Equal(new[] { 0, 0, 0 }, (int[])lockset.input_num);
        for (int i = 0; i < 3; i++) Shows(i, 0);
        // After the reset, 0, 0 and 2 give states 2, 0, 1, the answer 201, so 100 clears once and
        // turns off every element's collider.
        foreach (int key in new[] { 0, 0, 2 }) lockset.ToggleInput(key);
        lockset.ToggleInput(100);
        Assert.Equal(1, clear[0]);
        Assert.True(elements.All(e => !e.GetComponent<Collider>().enabled));
        if (type == typeof(Gimmic_ToggleObject)) return;
        // A second check after clearing adds no further clear.
        lockset.ToggleInput(100);
        Assert.Equal(1, clear[0]);
    }
}
