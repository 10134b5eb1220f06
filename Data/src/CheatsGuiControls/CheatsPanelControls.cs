/*
 * Building blocks for a cheats panel, all loaded from prefabs under Controls/CheatsPanelControls
 * and sized through a shared policy. The base class reports its minimum size, its maximum size
 * with unbounded axes given as 0, or the base preferable size clamped between the two. Buttons
 * raise Clicked, and labels and input fields expose bound text. Once given a command list,
 * CommandField shows a help popup that lists every command matching the typed text.
 */
using EZData;
using System.Collections.Generic;

namespace CheatsGuiControls
{
    public abstract class CheatsPanelControl : DynamicControl
    {
        /// <summary>
        /// Defaults to Minimum, the enum's first value, so each subclass picks its policy in its
        /// constructor.
        /// </summary>
        public ControlSizePolicy SizePolicy;
        public Point MinimalSize = new Point(0, 0);
        public Point MaximalSize = new Point(int.MaxValue, int.MaxValue);

        public enum ControlSizePolicy { Minimum, Maximum, Preferable }
        public override Point PreferableSize
        {
            get
            {
                switch (SizePolicy)
                {
                    case ControlSizePolicy.Minimum:
                        return MinimalSize;
                    case ControlSizePolicy.Maximum:
                        // int.MaxValue marks an unbounded axis, which is reported as 0; a
                        // MaximalSize of (300, int.MaxValue) gives (300, 0).
                        return new Point(
                            MaximalSize.X == int.MaxValue ? 0 : MaximalSize.X,
                            MaximalSize.Y == int.MaxValue ? 0 : MaximalSize.Y
                        );
                    case ControlSizePolicy.Preferable:
                    default:
                        // Clamps to the minimum first and then to the maximum, so the maximum wins
                        // if the two conflict. A preferred height of 20 with MinimalSize.Y 50
                        // gives 50.
                        var preferable = base.PreferableSize;
                        if (preferable.X < MinimalSize.X)
                            preferable.X = MinimalSize.X;
                        if (preferable.Y < MinimalSize.Y)
                            preferable.Y = MinimalSize.Y;
                        if (preferable.X > MaximalSize.X)
                            preferable.X = MaximalSize.X;
                        if (preferable.Y > MaximalSize.Y)
                            preferable.Y = MaximalSize.Y;
                        return preferable;
                }
            }
        }

        protected override string PrefabPath { get { return "Controls/CheatsPanelControls"; } }

        public CheatsPanelControl(string prefabName) : base(prefabName) { }
    }

    public class Background : CheatsPanelControl
    {
        public Background() : base("Background") { }

        protected override void CreateControls()
        {
            // The layout type is set before base.CreateControls runs.
            _layoutType = LayoutType.Vertical;
            base.CreateControls();
        }
    }

    public class Button : CheatsPanelControl
    {
        private readonly Property<string> _privateCaptionProperty = new Property<string>();

        public Button(string caption, string prefabName = "Button") : base(prefabName)
        {
            Caption = caption;
            // Buttons are at least 50 tall under the Preferable policy, which is set here because
            // Minimum is the zero value.
            SizePolicy = ControlSizePolicy.Preferable;
            MinimalSize.Y = 50;
        }

        public event ParameterHandler<Button> Clicked;

        public Property<string> CaptionProperty { get { return _privateCaptionProperty; } }
        public string Caption
        {
            get { return CaptionProperty.GetValue(); }
            set { CaptionProperty.SetValue(value); }
        }

        public void Click()
        {
            if (Clicked != null)
                Clicked(this);
        }
    }

    public class Label : CheatsPanelControl
    {
        private readonly Property<string> _privateCaptionProperty = new Property<string>();
        private UnityEngine.Transform _panelTransform;

        public Label(string caption) : base("Label")
        {
            Caption = caption;
            SizePolicy = ControlSizePolicy.Preferable;
        }

        public Property<string> CaptionProperty { get { return _privateCaptionProperty; } }
        public string Caption
        {
            get { return CaptionProperty.GetValue(); }
            set { CaptionProperty.SetValue(value); }
        }

        /// <summary>
        /// Assigns the caption to itself after a reset, which writes the same value to the bound
        /// property again.
        /// </summary>
        protected override void Reset()
        {
            base.Reset();
            Caption = Caption;
        }

        /// <summary>
        /// Finds the Panel child on the first call and caches it, so Instance must exist by then.
        /// </summary>
        public void SetVisible(bool visible)
        {
            if (_panelTransform == null)
                _panelTransform = Instance.transform.Find("Panel");
            _panelTransform.gameObject.SetActive(visible);
        }
    }

    public class InputField : CheatsPanelControl
    {
        private readonly Property<string> _privateTextProperty = new Property<string>();

        public InputField(string prefabName = "InputField") : base(prefabName)
        {
            SizePolicy = ControlSizePolicy.Preferable;
        }

        public Property<string> TextProperty { get { return _privateTextProperty; } }
        public string Text
        {
            get { return TextProperty.GetValue(); }
            set { TextProperty.SetValue(value); }
        }
    }

    public class CommandField : InputField
    {
        public CommandField() : base("CommandField")
        {
            // Uses the Minimum policy, so the reported size is MinimalSize (0, 50) whatever the
            // content.
            SizePolicy = ControlSizePolicy.Minimum;
            MinimalSize.Y = 50;
        }

        UILabel popupLabel;
        List<CheatsCommandBase> _commands = new List<CheatsCommandBase>();

        protected override void CreateControls()
        {
            base.CreateControls();

            FindLabel();
        }

        /// <summary>
        /// Replaces the command list and subscribes to text changes. Each call adds another
        /// subscription, so after two calls the handler runs twice for every change.
        /// </summary>
        public void RegisterCommands(List<CheatsCommandBase> commands)
        {
            _commands = commands;
            TextProperty.OnChange += TextProperty_OnChange;
        }

        void TextProperty_OnChange()
        {
            // The label can be missing if the instance did not exist when CreateControls ran. It
            // is looked up again here, and the method does nothing if it is still missing.
            if (!popupLabel)
            {
                FindLabel();
                if (!popupLabel) return;
            }

            var command = Text;
            // Empty text hides the popup. Otherwise each matching command adds one line with its
            // name and its parameters joined by spaces; if nothing matches, the popup is hidden.
            if (command.Length < 1)
            {
                popupLabel.gameObject.SetActive(false);
                return;
            }

            var result = string.Empty;
            for (var i = 0; i < _commands.Count; i++)
            {
                if (!_commands[i].IsMatch(command))
                    continue;
                if (!string.IsNullOrEmpty(result))
                    result = result + System.Environment.NewLine;

                result = result + _commands[i].Command + " " + string.Join(" ", _commands[i].GetParameters().ToArray());
            }

            if (string.IsNullOrEmpty(result))
            {
                popupLabel.gameObject.SetActive(false);
                return;
            }
            popupLabel.text = result;
            popupLabel.gameObject.SetActive(true);
        }

        /// <summary>
        /// Scans only the direct children for HelpPopup. If several share that name, the UILabel of
        /// the last one is kept.
        /// </summary>
        void FindLabel()
        {
            if (!Instance)
                return;
            for (var i = 0; i < Instance.transform.childCount; i++)
            {
                if (Instance.transform.GetChild(i).name == "HelpPopup")
                {
                    popupLabel = Instance.transform.GetChild(i).gameObject.GetComponent<UILabel>();
                }
            }
        }
    }
}
