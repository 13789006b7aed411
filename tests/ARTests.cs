/*
 * Checks the AR scene as a player reaches it. Each test builds a fresh game, presses the menu's AR
 * camera button and waits, so the load has reached 0.9, swapped in CameraAR and run its Start.
 * Taps use the card layout that the start prints, x = 100 + 150 i at y 300. Results are read back
 * from animator parameters, Renderer and Collider states, objects found by name, and the log that
 * Play returns.
 */
using UnityEngine;
using Xunit;
using static MenuTests;
using static Vuforia.TrackableBehaviour;

// The AR scene, loaded from the menu as the start does.
public class ARTests
{
    public ARTests()
    {
        Program.Install();
        Play("PressARCamera", "wait 0.2");
    }

    /// <summary>
    /// GameObject.Find returns only active objects; tracking changes Renderer and Collider, not the
    /// card's active state, so the card can be found whether or not it is shown.
    /// </summary>
    static Animator Anim(string card) => GameObject.Find(card).GetComponent<Animator>();

    static bool Shown(string card)
    {
        var target = GameObject.Find(card);
        return target.GetComponent<Renderer>().enabled && target.GetComponent<Collider>().enabled;
    }

    [Fact]
    public void TrackingShowsCardOnlyWhileFound()
    {
        Assert.DoesNotContain("Finded", Play("tap 850 300"));
        var log = Play("show BlueEyes", "wait 2");
        Assert.True(Shown("BlueEyes") && Anim("BlueEyes").GetBool("IsStart"));
        Assert.Contains("BlueEyes particles started\nTrackable BlueEyes found", log);
        Assert.EndsWith("BlueEyes particles stopped\n", log);
        Assert.Contains("lost", Play("hide BlueEyes"));
        var target = GameObject.Find("Obelisk").GetComponent<Vuforia.TrackableBehaviour>();
        foreach (var status in new[] { Status.DETECTED, Status.NOT_FOUND, Status.EXTENDED_TRACKED })
        {
            target.SetStatus(status);
            Assert.Equal(status != Status.NOT_FOUND, Shown("Obelisk"));
        }
        Assert.False(Shown("BlueEyes"));
    }

    [Fact]
    public void TappedMonstersAttackAndClickACubeSounds()
    {
        string[] monsters = { "ClickACube", "Magican", "MagicianGirl", "Obelisk", "Silfer" };
        for (int i = 4; i >= 0; i--)
        {
            // The loop runs backwards, from Silfer at x 700 down to ClickACube at 100, showing and
            // tapping each card at its centre.
            Play("show " + monsters[i], $"tap {100 + 150 * i} 300");
            Assert.Equal(1, Anim(monsters[i]).GetInteger("Condition"));
        }
        // 5.2 seconds is 104 frames; no attack sound may come yet, and afterwards every monster's
        // Condition is back to 0.
        Assert.DoesNotContain("Sound attack", Play("wait 5.2"));
        Assert.All(monsters, m => Assert.Equal(0, Anim(m).GetInteger("Condition")));
        // The four characters after the log text are the volume, which the AudioSource prints with
        // two decimals, e.g. "0.73".
        Assert.InRange(float.Parse(Play("wait 0.3").Split("Sound attack played at volume ")[1][..4]), 0.5f, 1f);
    }

    [Fact]
    public void SelectionSetByBlueEyesClearedByTableOnly()
    {
        Play("show BlueEyes", "tap 850 300", "tap 475 500");
        Assert.True(ARSceen.instance.groupButton.activeSelf);
        Play("tap 475 100");
        Assert.False(ARSceen.instance.groupButton.activeSelf);
    }

    [Fact]
    public void AttackShootsFromCardSelectedAtPress()
    {
        Play("show BlueEyes", "PressAttackButton");
        Assert.False(Anim("BlueEyes").GetBool("IsHit"));
        // The attack is pressed with BlueEyes selected, then the table is tapped. The shot appears
        // at PosAppear, and its velocity (0, 0, -15) lies along that point's forward (0, 0, -1)
        // with mass 1.
        Play("tap 850 300", "PressAttackButton", "tap 475 100", "wait 1");
        Assert.True(Anim("BlueEyes").GetBool("IsHit"));
        var shot = GameObject.Find("Projectile(Clone)");
        Assert.Equal(new Vector3(850, 300, -1), shot.transform.position);
        Assert.Equal(new Vector3(0, 0, -15), shot.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void DefendGuardsOnlySelectedCard()
    {
        Play("show BlueEyes", "PressDefButton");
        Assert.Equal(0, Anim("BlueEyes").GetInteger("Condition"));
        Play("tap 850 300", "PressDefButton");
        Assert.Equal(1, Anim("BlueEyes").GetInteger("Condition"));
    }

    [Fact]
    public void EscapeGoesBackToMenu()
    {
        Assert.Contains("Scene 1.Menu loaded", Play("key Escape"));
        Assert.True(UIManager.Instance.menuButton.activeSelf);
    }
}
