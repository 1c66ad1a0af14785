/*
 * Checks two frame-loop pieces on their own: SimInput layering simulated axes over Input, and
 * RollButton's cooldown on an instantiated copy.
 */
using UnityEngine;
using Xunit;

public class FrameLoopTests : GameTest
{
    [Fact]
    public void SimInputFallsBackToInputWhenNothingIsSimulated()
    {
        Input.SetAxis("Vertical", 0.5f);
        Assert.Equal(0.5f, SimInput.GetAxis("Vertical"));
        SimInput.SetAxis("Vertical", -1);
        Assert.Equal(-1, SimInput.GetAxis("Vertical"));
        SimInput.SetAxis("Vertical", 0);
        // Setting a simulated axis to 0 counts as nothing simulated, so the real 0.5 shows through
        // again.
        Assert.Equal(0.5f, SimInput.GetAxis("Vertical"));
    }

    [Fact]
    public void InstantiatedRollButtonUsesItsOwnMaskAndCoolsDown()
    {
        GameObject source = new GameObject("RollButton");
        // The source stays inactive; only the copy is activated and runs.
        source.SetActive(false);
        RollButton roll = source.AddComponent<RollButton>();
        GameObject mask = new GameObject("Mask");
        mask.transform.parent = source.transform;
        roll.rollButtonMask = mask.AddComponent<UI2DSprite>();

        GameObject copy = (GameObject)Object.Instantiate(source);
        copy.SetActive(true);
        RollButton copyRoll = copy.GetComponent<RollButton>();
        // Instantiate remaps the mask reference to the copy's own child.
        Assert.NotSame(roll.rollButtonMask, copyRoll.rollButtonMask);
        Assert.Same(copy.transform.GetChild(0).gameObject, copyRoll.rollButtonMask.gameObject);

        copyRoll.StartRoll(1f);
        Engine.Run(0.5f);
        Assert.False(copyRoll.IsCanRoll());
        // Halfway through a 1-second cooldown, the fill is near 0.5.
        Assert.InRange(copyRoll.rollButtonMask.fillAmount, 0.4f, 0.6f);
        Engine.Run(0.6f);
        Assert.True(copyRoll.IsCanRoll());
        // The source's mask keeps its fill of 1.
        Assert.Equal(1f, roll.rollButtonMask.fillAmount);
    }
}
