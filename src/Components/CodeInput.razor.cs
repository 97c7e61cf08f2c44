/*
 * Drives a four-box digit entry, one digit per box, and publishes the full code as a single int.
 * Each box setter stores a digit and moves focus to the next box, or clears the box and moves
 * focus back. Filling the fourth box runs CheckValues. CheckValues either joins all four digits
 * into Value, or empties every box and refocuses the first one if any box is still empty.
 * Assigning Value raises both change callbacks.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace BeldeBex.Client.Components;

public class CodeInputComponentModel : ComponentBase
{
    /// <summary>
    /// Element references for the four boxes. Each starts null, and every focus move below is
    /// skipped while its target reference has no value.
    /// </summary>
    protected ElementReference? FirstInputTextForFocus;
    protected ElementReference? SecondInputTextForFocus;
    protected ElementReference? ThirdInputTextForFocus;
    protected ElementReference? FourthInputTextForFocus;
    
    private int? _value;

    /// <summary>
    /// Only a real change is stored and raises ValueChanged and then OnValueChanged. Blazor assigns
    /// parameters through this setter, so a new value from the parent raises both callbacks too.
    /// </summary>
    [Parameter]
    public int? Value
    {
        get { return _value; }
        set
        {
            if (_value != value)
            {
                _value = value;
                ValueChanged.InvokeAsync(_value);
                OnValueChanged.InvokeAsync(_value);
            }
        }
    }

    [Parameter]
    public EventCallback<int?> ValueChanged { get; set; }
    
    [Parameter]
    public EventCallback<int?> OnValueChanged { get; set; }
    
    private int? _firstInputValue;
    /// <summary>
    /// Every box setter has three cases. An empty box takes the value and passes focus forward. A
    /// filled box set to null is cleared and focus moves back, which for the first box means
    /// itself. A filled box given a non-null value is cleared rather than replaced.
    /// </summary>
    protected int? FirstInputValue
    {
        get { return _firstInputValue; }
        set
        {
            if (!_firstInputValue.HasValue)
            {
                _firstInputValue = value;

                if (SecondInputTextForFocus.HasValue)
                {
                    SecondInputTextForFocus.Value.FocusAsync();    
                }
            }
            else if (_firstInputValue.HasValue && !value.HasValue)
            {
                _firstInputValue = null;

                if (FirstInputTextForFocus.HasValue)
                {
                    FirstInputTextForFocus.Value.FocusAsync();
                }
            }
            else
            {
                _firstInputValue = null;
            }
        }
    }

    private int? _secondInputValue;
    protected int? SecondInputValue
    {
        get { return _secondInputValue; }
        set
        {
            if (!_secondInputValue.HasValue)
            {
                _secondInputValue = value;

                if (ThirdInputTextForFocus.HasValue)
                {
                    ThirdInputTextForFocus.Value.FocusAsync();    
                }
            }
            else if (_secondInputValue.HasValue && !value.HasValue)
            {
                _secondInputValue = null;

                if (FirstInputTextForFocus.HasValue)
                {
                    FirstInputTextForFocus.Value.FocusAsync();
                }
            }
            else
            {
                _secondInputValue = null;
            }
        }
    }
    
    private int? _thirdInputValue;
    protected int? ThirdInputValue
    {
        get { return _thirdInputValue; }
        set
        {
            if (!_thirdInputValue.HasValue)
            {
                _thirdInputValue = value;

                if (FourthInputTextForFocus.HasValue)
                {
                    FourthInputTextForFocus.Value.FocusAsync();
                }
            }
            else if (_thirdInputValue.HasValue && !value.HasValue)
            {
                _thirdInputValue = null;

                if (SecondInputTextForFocus.HasValue)
                {
                    SecondInputTextForFocus.Value.FocusAsync();
                }
            }
            else
            {
                _thirdInputValue = null;
            }
        }
    }
    
    private int? _fourthInputValue;
    protected int? FourthInputValue
    {
        get { return _fourthInputValue; }
        set
        {
            // Filling the last box, or setting it to null while it is empty, runs CheckValues
            // instead of moving focus.
            if (!_fourthInputValue.HasValue)
            {
                _fourthInputValue = value;
                CheckValues();
            }
            else if (_fourthInputValue.HasValue && !value.HasValue)
            {
                _fourthInputValue = null;
                if (ThirdInputTextForFocus.HasValue)
                {
                    ThirdInputTextForFocus.Value.FocusAsync();
                }
            }
            else
            {
                _fourthInputValue = null;
            }
        }
    }

    /// <summary>
    /// The first box gets focus only after the first render, when the element references have been
    /// captured. Later renders leave focus where it is.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (FirstInputTextForFocus.HasValue && firstRender)
        {
            FirstInputTextForFocus.Value.FocusAsync();    
        }
    }

    private void CheckValues()
    {
        if (FirstInputValue.HasValue &&
            SecondInputValue.HasValue &&
            ThirdInputValue.HasValue &&
            FourthInputValue.HasValue)
        {
            // The digits are joined as text and parsed, so 0, 4, 2, 7 give "0427" and a Value of
            // 427. A leading zero does not survive in the number.
            var resultValue = int.Parse($"{FirstInputValue}{SecondInputValue}{ThirdInputValue}{FourthInputValue}");
            Value = resultValue;
        }
        else
        {
            // An empty box set to null takes its setter's first branch and requests focus on the
            // next box. Because of that, the first-box focus request below has to come last.
            FirstInputValue = null;
            SecondInputValue = null;
            ThirdInputValue = null;
            FourthInputValue = null;
            if (FirstInputTextForFocus.HasValue)
            {
                FirstInputTextForFocus.Value.FocusAsync();
            }
        }
    }
}
