/*
 * Checks the Validation form. An empty submit shows all three required messages and prints
 * nothing. Each field then shows its success message once valid. Only a fully valid submit writes
 * the success line, which is read from console output redirected into a StringWriter.
 */
using BlazorApp.Components.Pages.ValidationPage;
using Bunit;
using Xunit;

namespace BlazorApp.Tests;

public class ValidationTests : BunitContext
{
    [Fact]
    public void ValidatesAsTheUserTypesAndSubmitsOnlyValidForms()
    {
        var console = new StringWriter();
        Console.SetOut(console);
        var cut = Render<Validation>();
        // Hidden inputs are skipped, so indexes 0, 1 and 2 map to Id, Pw and Email.
        AngleSharp.Dom.IElement Field(int index) => cut.FindAll("input:not([type=hidden])")[index];
        string Messages() => string.Join("|", cut.FindAll(".validation-message, .success-message").Select(m => m.TextContent));

        cut.Find("form").Submit();
        Assert.Equal("The Id field is required.|The Pw field is required.|The Email field is required.", Messages());
        Assert.DoesNotContain("Form submitted successfully", console.ToString());

        Field(0).Input("alice");
        Assert.Equal("Username is valid!|The Pw field is required.|The Email field is required.", Messages());

        // The password is set by Change and then blurred before its message is checked, unlike the
        // Input events used for the other fields.
        Field(1).Change("secret");
        Field(1).Blur();
        Assert.Equal("Username is valid!|pass is valid!|The Email field is required.", Messages());
        Field(2).Input("alice@");
        Assert.Equal("Username is valid!|pass is valid!|The Email field is not a valid e-mail address.", Messages());

        Field(2).Input("alice@example.com");
        Assert.Equal("Username is valid!|pass is valid!|Email is valid!", Messages());
        cut.Find("form").Submit();
        Assert.Contains("Form submitted successfully", console.ToString());
    }
}
