/*
 * Registers a new account from the posted form. It validates the input, creates an IdentityUser
 * whose user name is the e-mail, adds that user to the role the subclass names in Rolle, signs it
 * in and redirects to the site root. RegisterCompanyModel and RegisterTeacherModel differ only in
 * that role and pass their injected managers to the base.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace BlazorApp.Areas.Identity.Pages.Account
{
    /// <summary>
    /// Registration shared by RegisterCompany and RegisterTeacher: creates the user with the page's
    /// role and signs it in.
    /// </summary>
    public abstract class RegisterModelBase : PageModel
    {
        private readonly UserManager<IdentityUser> _userManager;
        private readonly SignInManager<IdentityUser> _signInManager;

        protected RegisterModelBase(UserManager<IdentityUser> userManager, SignInManager<IdentityUser> signInManager)
        {
            _userManager = userManager;
            _signInManager = signInManager;
        }

        /// <summary>
        /// Must name a role that already exists in the role store, because the Identity store's
        /// AddToRoleAsync throws when it cannot find the role.
        /// </summary>
        public abstract string Rolle { get; }

        [BindProperty]
        public InputModel Input { get; set; }

        public class InputModel
        {
            [Required]
            [EmailAddress]
            [Display(Name = "E-Mail")]
            public string Email { get; set; }

            [Required]
            [DataType(DataType.Password)]
            [Display(Name = "Passwort")]
            public string Password { get; set; }

            /// <summary>
            /// This field is not Required, yet an empty confirmation still fails Compare: it binds
            /// as null, and Password, being required, is never empty.
            /// </summary>
            [DataType(DataType.Password)]
            [Display(Name = "Passwort-Bestätigung")]
            [Compare("Password", ErrorMessage = "Passworte stimmen nicht überein.")]
            public string ConfirmPassword { get; set; }
        }

        public async Task<IActionResult> OnPostAsync()
        {
            if (!ModelState.IsValid)
            {
                return Page();
            }
            var user = new IdentityUser { UserName = Input.Email, Email = Input.Email };
            var result = await _userManager.CreateAsync(user, Input.Password);
            if (result.Succeeded)
            {
                await _userManager.AddToRoleAsync(user, Rolle);
                // With isPersistent false the sign-in cookie is a session cookie, so it ends with
                // the browser session.
                await _signInManager.SignInAsync(user, isPersistent: false);
                return LocalRedirect("~/");
            }
            // Identity's messages, such as a taken name or a too weak password, go under the empty
            // key, so they show in the page's summary and not beside a field.
            foreach (var error in result.Errors)
            {
                ModelState.AddModelError(string.Empty, error.Description);
            }
            return Page();
        }
    }

    public class RegisterCompanyModel : RegisterModelBase
    {
        public RegisterCompanyModel(UserManager<IdentityUser> userManager, SignInManager<IdentityUser> signInManager) : base(userManager, signInManager) { }

        public override string Rolle => "Firma";
    }

    public class RegisterTeacherModel : RegisterModelBase
    {
        public RegisterTeacherModel(UserManager<IdentityUser> userManager, SignInManager<IdentityUser> signInManager) : base(userManager, signInManager) { }

        public override string Rolle => "Lehrer";
    }
}
