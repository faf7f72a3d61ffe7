/*
 * Opens the player configuration screen in the constructor, then checks name, flag, style and body
 * choices for human and AI rows against what SaveManager stores and what the rows show. Names must
 * be unique across humans and AIs, and an empty name falls back to the slot's default. Save keys
 * use zero-based slots while row selectors are one-based, so PlayerRow#2 saves under Player1Name
 * and AIRow#1 under AI Player0Name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class RosterTests : GameTest
{
    public RosterTests() => Run("click PlayerConfigButton", "wait 0.1");

    static string Error => Get<Text>("ErrorText").text;

    [Fact]
    public void ARenamedHumanIsSavedAndAnAICannotTakeTheName()
    {
        Run("click PlayerRow#2", "call NameField PlayerNameInput.SetName Ada");
        Assert.Equal("Ada", SaveManager.Get("Player1Name", ""));
        Assert.Equal("Ada", Get<Text>("PlayerRow#2/Name").text);

        // The human already holds Ada, so the AI keeps its default name and nothing is saved for
        // it.
        Run("call AIRow#1 PlayerNameInput.SetName Ada");
        Assert.Equal("This name is already in use", Get<Text>("AIErrorText").text);
        Assert.Equal("AI Player 1", Get<Text>("AIRow#1/Name").text);
        Assert.Equal("", SaveManager.Get("AI Player0Name", ""));
    }

    [Fact]
    public void EmptyUsedAndOwnNamesFollowTheRules()
    {
        // An empty name falls back to the slot default in both the row label and the field.
        Run("click PlayerRow#3", "call NameField PlayerNameInput.SetName \"\"");
        Assert.Equal("Player 3", Get<Text>("PlayerRow#3/Name").text);
        Assert.Equal("Player 3", Get<InputField>("NameField").text);

        // Setting one's own current name again is no clash, but another slot's default name is,
        // and the field keeps the old value.
        Run("call NameField PlayerNameInput.SetName \"Player 3\"");
        Assert.Equal("", Error);
        Run("call NameField PlayerNameInput.SetName \"AI Player 9\"");
        Assert.Equal("This name is already in use", Error);
        Assert.Equal("Player 3", Get<InputField>("NameField").text);

        // An AI can't take another AI's default name either. Setting its own default again is
        // allowed before the rename to Bolt is saved.
        Run("call AIRow#2 PlayerNameInput.SetName \"AI Player 1\"");
        Assert.Equal("AI Player 2", Get<Text>("AIRow#2/Name").text);
        Run("call AIRow#2 PlayerNameInput.SetName \"AI Player 2\"", "call AIRow#2 PlayerNameInput.SetName Bolt");
        Assert.Equal("Bolt", SaveManager.Get("AI Player1Name", ""));
    }

    [Fact]
    public void AnAIFlagIsPickedOnceAndWrapsPastTheLast()
    {
        // A flag within the list's range is already saved for AI slot 5 before any click.
        var first = SaveManager.Get("AI Player4Flag", -1);
        Assert.InRange(first, 0, FlagList.Flags.Count - 1);
        // The last index steps round to 0; with 10 flags, for example, 9 becomes 0, and the row's
        // image follows.
        SaveManager.Set("AI Player4Flag", FlagList.Flags.Count - 1);
        Run("call AIRow#5 PlayerNameInput.NextFlag");
        Assert.Equal(0, SaveManager.Get("AI Player4Flag", -1));
        Assert.Same(FlagList.Flags[0], Get<Image>("AIRow#5/Flag").sprite);
    }

    [Fact]
    public void SelectingMarksTheFieldAndOnlyAJoystickSubmitEndsEditing()
    {
        var field = Get<InputField>("NameField");
        // Selecting the field through the EventSystem marks it Selected without focusing it for
        // typing.
        Run("click PlayerRow#1", "call EventSystem EventSystem.SetSelectedGameObject NameField");
        Assert.Equal(("Selected", false), (field.SelectionState, field.isFocused));

        field.ActivateInputField();
        // A keyboard submit leaves editing on, and only the joystick submit ends it.
        Run("press UISubmit Keyboard");
        Assert.True(field.isFocused);
        Run("press UISubmit Joystick");
        Assert.False(field.isFocused);
    }

    [Fact]
    public void SlotTwosStyleFlagAndBodyAreSavedAndDressThePreview()
    {
        // Each click saves one value for zero-based slot 2, and the flag and body each end at
        // index 1.
        Run("click PlayerRow#3", "click RealisticButton", "click NextFlagButton", "click NextBodyButton");
        Assert.Equal((int)JumpingStyle.Style.Realistic, SaveManager.Get("Player2Style", -1));
        Assert.Equal(1, SaveManager.Get("Player2Flag", -1));
        Assert.Equal(1, SaveManager.Get("Player2Body", -1));
        Assert.Same(FlagList.Flags[1], Get<Image>("Flag").sprite);
        var materials = Get<SkinnedMeshRenderer>("Preview").materials;
        Assert.Equal(new[] { "Blue Suit", "White Helmet", "Wooden Skis", "Blue Suit" }, materials.Select(e => e.name));
        // Slot 0's style stays unsaved, so the changes touch only the chosen slot.
        Assert.Equal(-1, SaveManager.Get("Player0Style", -1));
    }
}
