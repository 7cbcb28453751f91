/*
 * Holds the login form fields, all required by data annotations, with Email format-checked; empty
 * defaults fail Required until filled.
 */
using System.ComponentModel.DataAnnotations;

namespace BlazorApp.Components.Pages.ValidationPage;

public class LoginModel
{
    [Required]
    public string Id { set; get; } = string.Empty;
    [Required]
    public string Pw { set; get; } = string.Empty;
    [Required]
    [EmailAddress]
    public string Email { set; get; } = string.Empty;
}
