/*
 * Renders the blog page at /blog: a list of every post from the shared BlogService instance, each
 * with Edit and Delete buttons, and below it a form whose title and content inputs are two-way
 * bound to private fields. The same form adds and edits, switched by isEdit. Edit loads a post
 * into the fields and disables the list buttons. The form button then calls SavePost, which goes
 * back through EditPost to write the fields into that post, or creates a new post when not
 * editing.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BlazorApp.PrefixCSharp;
namespace BlazorApp.Components.Pages.BlogPage
{
    [Route("/blog")]
    [InteractiveServerMode]
    public class Blog: ComponentBase
    {
        /// <summary>
        /// Scope attribute put on each element so that component-scoped CSS rules match it. The
        /// same value is also written inline in the markup strings.
        /// </summary>
        private const string CssScope = "b-yzv2llfl6l";
        private string title = string.Empty;
        private string content = string.Empty;
        /// <summary>
        /// Id of the post loaded for editing. It only matters while isEdit is true.
        /// </summary>
        private int id = 0;
        private bool isEdit = false;
        /// <summary>
        /// In edit mode the update goes through EditPost, which leaves edit mode and stores the
        /// fields in the post with the saved id. Otherwise a new post is built from the fields and
        /// the service assigns its Id. Both paths then clear the form.
        /// </summary>
        public void SavePost()
        {
            if(isEdit is true)
            {
                Console.WriteLine(id);
                EditPost(id);
            }
            else
            {
                var post = new PostItem {Title = title, Content = content};
                CreatePost(post);
            }
            title = string.Empty;
            content = string.Empty;
        }
        public void CreatePost(PostItem post)
        {
            BlogService.Instance.CreatePost(post);
            // The returned list is discarded; this call only writes the current posts to the
            // console.
            BlogService.Instance.ReadPosts();
        }
        public void RemovePost(int id)
        {
            BlogService.Instance.DeletePost(id);
        }
        /// <summary>
        /// Called twice per edit: from an Edit button while isEdit is false, and from SavePost
        /// while it is true. isEdit is set to the result of isEdit.Toggle(), and that result picks
        /// the branch.
        /// </summary>
        public void EditPost(int id)
        {
            isEdit = isEdit.Toggle();
            if (isEdit is true){
                var post = BlogService.Instance.ReadPost(id);
                // An id with no post drops back out of edit mode and leaves the fields unchanged.
                if (post is null) { isEdit = false; return; }
                title = post.Title;
                content = post.Content;
                this.id = post.Id;
            }
            else
            {
                // Saving path: the fields hold whatever was typed since loading. A post no longer
                // in the service is skipped, and SavePost still clears the form.
                var post = BlogService.Instance.ReadPost(id);
                if (post is not null) BlogService.Instance.UpdatePost(post, title, content);
            }
        }
        /// <summary>
        /// Sequence numbers are fixed per source position rather than per element, so the diffing
        /// can match frames between renders; the loop body reuses 4 to 24 for each post.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3 b-yzv2llfl6l>Blog</h3>");
            if (BlogService.Instance.ReadPosts() == null || BlogService.Instance.ReadPosts().Count == 0)
            {
                builder.AddMarkupContent(1, "<p b-yzv2llfl6l>No posts available.</p>");
            }
            else
            {
                builder.OpenElement(2, "ul");
                builder.AddAttribute(3, CssScope);
                foreach (var post in BlogService.Instance.ReadPosts())
                {
                    builder.OpenElement(4, "li");
                    builder.AddAttribute(5, CssScope);
                    builder.OpenElement(6, "h4");
                    builder.AddAttribute(7, CssScope);
                    builder.AddContent(8, post.Title);
                    builder.CloseElement();
                    builder.AddMarkupContent(9, "\n                ");
                    builder.OpenElement(10, "p");
                    builder.AddAttribute(11, CssScope);
                    builder.AddContent(12, post.Content);
                    builder.CloseElement();
                    builder.AddMarkupContent(13, "\n                \n                \n                ");
                    builder.OpenElement(14, "button");
                    // While a post is being edited, the buttons of every post are disabled, so
                    // edit mode can only be left through the form's Done button.
                    builder.AddAttribute(15, "disabled", isEdit);
                    // The lambda captures post from this iteration, so each button acts on its own
                    // post's Id.
                    builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditPost(post.Id)));
                    builder.AddAttribute(17, CssScope);
                    builder.AddContent(18, "Edit");
                    builder.CloseElement();
                    builder.AddMarkupContent(19, "\n                ");
                    builder.OpenElement(20, "button");
                    builder.AddAttribute(21, "disabled", isEdit);
                    builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemovePost(post.Id)));
                    builder.AddAttribute(23, CssScope);
                    builder.AddContent(24, "Delete");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.AddMarkupContent(25, "<hr b-yzv2llfl6l>\n\n");
            builder.OpenElement(26, "h3");
            builder.AddAttribute(27, CssScope);
            builder.AddContent(28, isEdit ? "Edit Post" : "Add New Post");
            builder.CloseElement();
            builder.AddMarkupContent(29, "\n\n");

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "form-group");
            builder.AddAttribute(32, CssScope);
            builder.AddMarkupContent(33, "<label b-yzv2llfl6l>Title:</label>\n    ");
            builder.OpenComponent<InputText>(34);
            builder.AddComponentParameter(35, nameof(InputText.Value), title);
            // ValueChanged writes typed text back into title, and ValueExpression tells the input
            // which field it is bound to.
            builder.AddComponentParameter(36, nameof(InputText.ValueChanged), EventCallback.Factory.Create<string>(this, value => title = value));
            builder.AddComponentParameter(37, nameof(InputText.ValueExpression), (Expression<Func<string>>)(() => title));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(38, "\n");

            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "form-group");
            builder.AddAttribute(41, CssScope);
            builder.AddMarkupContent(42, "<label b-yzv2llfl6l>Content:</label>\n    ");
            builder.OpenComponent<InputTextArea>(43);
            builder.AddComponentParameter(44, nameof(InputTextArea.Value), content);
            builder.AddComponentParameter(45, nameof(InputTextArea.ValueChanged), EventCallback.Factory.Create<string>(this, value => content = value));
            builder.AddComponentParameter(46, nameof(InputTextArea.ValueExpression), (Expression<Func<string>>)(() => content));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(47, "\n");

            builder.OpenElement(48, "button");
            builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SavePost));
            builder.AddAttribute(50, CssScope);
            builder.AddContent(51, isEdit ? "Done" : "Add");
            builder.CloseElement();
        }

        private sealed class InteractiveServerModeAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => RenderMode.InteractiveServer;
        }
    }
}
