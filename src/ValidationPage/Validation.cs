/*
 * Renders a login form with username, password and email inputs, validated by data annotations
 * through an EditContext built in OnInitialized. Each input's oninput handler writes the new text
 * into login and calls HandlerInputChange, and leaving a field calls it too. That handler runs
 * tryCheckValidate and re-renders. tryCheckValidate validates the whole model and sets one flag
 * per field to whether that field has no messages. BuildRenderTree shows a success line for each
 * valid field and a ValidationMessage for the rest. A valid submit calls HandleValidSubmit, which
 * only writes to the console.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace BlazorApp.Components.Pages.ValidationPage;

[Route("/validation")]
[Validation.InteractiveServerMode]
public class Validation : ComponentBase
{
    /// <summary>
    /// The model wrapped by editContext. The input handlers mutate this same instance, so
    /// validation sees their values.
    /// </summary>
    private LoginModel login = new LoginModel();
    private EditContext editContext;

    /// <summary>
    /// The flags start false, so before the first validation each field shows its
    /// ValidationMessage, which is empty until messages exist.
    /// </summary>
    private bool isIdValid = false;
    private bool isPwValid = false;
    private bool isEmailValid = false;

    protected override void OnInitialized()
    {
        Console.WriteLine("Oninitialized");
        // editContext must exist before the first render, because BuildRenderTree passes it to
        // EditForm.
        editContext = new EditContext(login);
        Console.WriteLine(isPwValid);
    }

    private void HandlerInputChange()
    {
        Console.WriteLine("HandlerInputChange");
        tryCheckValidate();
        // Requests a re-render so the recomputed flags change which message each field shows.
        StateHasChanged();
    }

    private void tryCheckValidate()
    {
        // Validate checks every field. Typing in one field therefore also brings up messages for
        // the other fields.
        editContext.Validate();
        Console.WriteLine($"{isIdValid}, {isPwValid}, {isEmailValid}");
        Console.WriteLine(editContext.GetValidationMessages(() => login.Id).Any());
        Console.WriteLine(editContext.GetValidationMessages(() => login.Pw).Any());
        Console.WriteLine(editContext.GetValidationMessages(() => login.Email).Any());

        // Each flag is true only when its field has no validation messages. For example, one
        // message on Email makes isEmailValid false.
        isIdValid = !editContext.GetValidationMessages(() => login.Id).Any();
        isPwValid = !editContext.GetValidationMessages(() => login.Pw).Any();
        isEmailValid = !editContext.GetValidationMessages(() => login.Email).Any();
    }

    /// <summary>
    /// EditForm calls this only when validation passes on submit.
    /// </summary>
    private void HandleValidSubmit()
    {
        Console.WriteLine("Form submitted successfully");
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>Validation</h3>\n");
        builder.OpenComponent<EditForm>(1);
        // EditForm receives the EditContext instead of a Model, so the validator and inputs inside
        // share that context.
        builder.AddComponentParameter(2, "EditContext", editContext);
        builder.AddComponentParameter(3, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment<EditContext>)(context => content =>
        {
            // DataAnnotationsValidator hooks annotation rules into the EditContext. Without it,
            // Validate produces no messages.
            content.OpenComponent<DataAnnotationsValidator>(5);
            content.CloseComponent();
            content.AddMarkupContent(6, "\n\n    ");

            content.OpenElement(7, "div");
            content.AddAttribute(8, "class", "form-group");
            content.AddMarkupContent(10, "<label>Username:</label>\n        ");
            content.OpenComponent<InputText>(11);
            // The oninput attribute is forwarded to the underlying input element. On each
            // keystroke it sets login.Id from e.Value, cast to string, and revalidates.
            content.AddComponentParameter(12, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => { login.Id = (string)e.Value!; HandlerInputChange(); }));
            content.AddComponentParameter(13, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, HandlerInputChange));
            // Value, ValueChanged and ValueExpression together bind the input. ValueExpression
            // identifies the field that EditContext messages belong to.
            content.AddComponentParameter(14, "Value", login.Id);
            content.AddComponentParameter(15, "ValueChanged", EventCallback.Factory.Create<string>(this, value => login.Id = value));
            content.AddComponentParameter(16, "ValueExpression", (Expression<Func<string>>)(() => login.Id));
            content.CloseComponent();
            // For a valid field, the success paragraph replaces the ValidationMessage.
            if (isIdValid)
            {
                content.AddMarkupContent(17, "<p class=\"success-message\">Username is valid!</p>");
            }
            else
            {
                content.OpenComponent<ValidationMessage<string>>(18);
                // The For expression must name the same field as ValueExpression, or the messages
                // will not appear here.
                content.AddComponentParameter(19, "For", (Expression<Func<string>>)(() => login.Id));
                content.AddComponentParameter(20, "style", "padding-left: 10px");
                content.CloseComponent();
            }
            content.CloseElement();
            content.AddMarkupContent(21, "\n\n    ");

            content.OpenElement(22, "div");
            content.AddAttribute(23, "class", "form-group");
            content.AddMarkupContent(25, "<label>PW:</label>\n        ");
            content.OpenComponent<InputText>(26);
            // The password field follows the same oninput and revalidation pattern as the username
            // field.
            content.AddComponentParameter(27, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => { login.Pw = (string)e.Value!; HandlerInputChange(); }));
            content.AddComponentParameter(28, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, HandlerInputChange));
            content.AddComponentParameter(29, "Value", login.Pw);
            content.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<string>(this, value => login.Pw = value));
            content.AddComponentParameter(31, "ValueExpression", (Expression<Func<string>>)(() => login.Pw));
            content.CloseComponent();
            if (isPwValid)
            {
                content.AddMarkupContent(32, "<p class=\"success-message\">pass is valid!</p>");
            }
            else
            {
                content.OpenComponent<ValidationMessage<string>>(33);
                content.AddComponentParameter(34, "For", (Expression<Func<string>>)(() => login.Pw));
                content.AddComponentParameter(35, "style", "padding-left: 10px");
                content.CloseComponent();
            }
            content.CloseElement();
            content.AddMarkupContent(36, "\n\n    ");

            content.OpenElement(37, "div");
            content.AddAttribute(38, "class", "form-group");
            content.AddMarkupContent(40, "<label>Email:</label>\n        ");
            content.OpenComponent<InputText>(41);
            // The email field follows the same pattern, writing into login.Email.
            content.AddComponentParameter(42, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => { login.Email = (string)e.Value!; HandlerInputChange(); }));
            content.AddComponentParameter(43, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, HandlerInputChange));
            content.AddComponentParameter(44, "Value", login.Email);
            content.AddComponentParameter(45, "ValueChanged", EventCallback.Factory.Create<string>(this, value => login.Email = value));
            content.AddComponentParameter(46, "ValueExpression", (Expression<Func<string>>)(() => login.Email));
            content.CloseComponent();
            if (isEmailValid)
            {
                content.AddMarkupContent(47, "<p class=\"success-message\">Email is valid!</p>");
            }
            else
            {
                content.OpenComponent<ValidationMessage<string>>(48);
                content.AddComponentParameter(49, "For", (Expression<Func<string>>)(() => login.Email));
                content.AddComponentParameter(50, "style", "padding-left: 10px");
                content.CloseComponent();
            }
            content.CloseElement();
            content.AddMarkupContent(51, "\n\n    ");
            // The submit button makes EditForm validate, then call OnValidSubmit if the model
            // passes.
            content.AddMarkupContent(52, "<div class=\"form-group form-actions\"><button type=\"submit\">Submit</button></div>");
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(53, "\n<hr>");
    }

    /// <summary>
    /// Sets the page's render mode to interactive server, so the input and submit handlers run on
    /// the server.
    /// </summary>
    private sealed class InteractiveServerModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => RenderMode.InteractiveServer;
    }
}
