using BlazorApp.PrefixCSharp;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace BlazorApp.Components.Pages.TodoPage;

using Microsoft.AspNetCore.Components;

[Route("/todo")]
[Todo.InteractiveServerMode]
public class Todo : ComponentBase
{
    /// <summary>
    /// Text typed into the input box, written by the onchange binder. It starts as null, which
    /// IsNullOrWhiteSpace treats as empty.
    /// </summary>
    private string newTodo;
    /// <summary>
    /// Open items, kept ascending by Id, so the last entry has the largest open id.
    /// </summary>
    private List<TodoItem> todos = new List<TodoItem>();
    /// <summary>
    /// Finished items, kept descending by Id, so doneTodos[0] has the largest finished id.
    /// </summary>
    private List<TodoItem> doneTodos = new List<TodoItem>();

    private void AddTodo()
    {
        if (!string.IsNullOrWhiteSpace(newTodo))
        {
            int id = 0;
            if (doneTodos.Count > 0) id = doneTodos[0].Id + 1;
            if (todos.Count > 0 && todos[todos.Count - 1].Id + 1 > id) id = todos[todos.Count - 1].Id + 1;

            todos.Add(new ()
            {
                Id = id,
                Title = newTodo,
                InputDate = DateTime.Now.ToString("yyyy-MM-dd"),
            });
            // Clearing newTodo empties the bound input on the next render.
            newTodo = string.Empty;
        }
    }

    private void ToggleTodo(TodoItem todo, int index)
    {
        if (todo.IsDone)
        {
            // A reopened item loses its completion date.
            todo.SuccessDate = string.Empty;
            todo.IsDone = Prefix.Toggle(todo.IsDone);
            doneTodos.RemoveAt(index);
            todos.Add(todo);
            // SortList returns a new list, so the result is assigned back; this puts the reopened
            // item back at its id position.
            todos = SortList(todos);
        }
        else
        {
            // Stamps the completion date as a year-month-day string.
            todo.SuccessDate = DateTime.Now.ToString("yyyy-MM-dd");
            todo.IsDone = Prefix.Toggle(todo.IsDone);
            todos.RemoveAt(index);
            doneTodos.Add(todo);
            // Descending order keeps the largest done id at index 0, which AddTodo relies on.
            doneTodos = SortList(doneTodos, true);
        }
    }

    private List<TodoItem> SortList(List<TodoItem> list, bool reverse = false)
    {
        // OrderBy and OrderByDescending build a new sorted list and leave the input list
        // unchanged.
        return reverse ? list.OrderByDescending(todo => todo.Id).ToList() : list.OrderBy(todo => todo.Id).ToList();
    }
    
    private void RemoveList(TodoItem todo, int index)
    {
        // The list to remove from is chosen by IsDone, because the index was taken from that list
        // during rendering.
        if (todo.IsDone) doneTodos.RemoveAt(index);
        else todos.RemoveAt(index);
    }

    /// <summary>
    /// Sequence numbers are fixed literals so that the renderer's diff can match frames between
    /// renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Todo")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n\n");

        builder.OpenElement(4, "h1");
        builder.AddContent(6, "Todo (");
        builder.AddContent(7, todos.Count(todo => !todo.IsDone));
        builder.AddContent(8, ")");
        builder.CloseElement();
        builder.AddMarkupContent(9, "\n\n");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "style", "display: flex; width: 100%;");
        builder.OpenElement(13, "input");
        builder.AddAttribute(14, "placeholder", "Something TODO");
        builder.AddAttribute(15, "style", "flex: 1; box-sizing: content-box;");
        // value, the onchange binder and SetUpdatesAttributeName together form a two-way binding.
        // The renderer treats "value" as updated by the element itself.
        builder.AddAttribute(16, "value", BindConverter.FormatValue(newTodo));
        builder.AddAttribute(17, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => newTodo = value, newTodo));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.AddMarkupContent(19, "\n    ");
        builder.OpenElement(20, "button");
        // After AddTodo runs through the EventCallback, the component re-renders with the new
        // item.
        builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddTodo));
        builder.AddAttribute(22, "style", "margin-left: 10px; border-radius: 4px");
        builder.AddContent(24, "ADD");
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(25, "\n\n<hr>\n");
        builder.AddMarkupContent(26, "<h2>Todo List</h2>");
        // Shows a placeholder paragraph when there are no open items. The empty list is still
        // rendered below.
        if (!(todos.Count > 0))
        {
            builder.AddMarkupContent(27, "<p>비어있습니다.</p>");
        }
        RenderList(builder, 28, todos);

        // The Done heading appears only when there are finished items, but RenderList runs either
        // way and emits an empty ul.
        if (doneTodos.Count > 0)
        {
            builder.AddMarkupContent(84, "<hr>\n    ");
            builder.AddMarkupContent(85, "<h2>Done List</h2>");
        }
        RenderList(builder, 86, doneTodos);
    }

    /// <summary>
    /// OpenRegion gives the inner sequence numbers their own scope. This lets both calls, at 28 and
    /// 86, reuse the numbers 0 to 41 without clashing.
    /// </summary>
    private void RenderList(RenderTreeBuilder builder, int sequence, List<TodoItem> list)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "ul");
        builder.AddAttribute(1, "style", "padding-left: 0;");
        // Pairs each item with its position so the click handlers can capture the index used by
        // ToggleTodo and RemoveList.
        foreach (var todo in list.Select((item, index) => new { item, index }))
        {
            builder.OpenElement(2, "li");
            builder.AddAttribute(3, "style", "list-style: none; margin-top: 5px; margin-bottom: 5px; position: relative;");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "list-item");
            // Clicking anywhere in the row toggles the item. The lambda captures this iteration's
            // item and index.
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleTodo(todo.item, todo.index)));
            builder.AddAttribute(7, "style", "cursor: pointer;");

            builder.OpenElement(8, "input");
            builder.AddAttribute(9, "type", "checkbox");
            builder.AddAttribute(10, "checked", BindConverter.FormatValue(todo.item.IsDone));
            // The checkbox binder writes IsDone directly on the item.
            builder.AddAttribute(11, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => todo.item.IsDone = value, todo.item.IsDone));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            builder.AddMarkupContent(12, "\n                ");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "text-content");

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "small-text");
            // For done items, the creation date is wrapped in del to show it as struck through.
            if (todo.item.IsDone)
            {
                builder.OpenElement(17, "del");
                builder.OpenElement(18, "span");
                builder.AddMarkupContent(19, "생성일: ");
                builder.AddContent(20, todo.item.InputDate);
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(21, "span");
                builder.AddMarkupContent(22, "생성일: ");
                builder.AddContent(23, todo.item.InputDate);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(24, "\n\n                    ");

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "normal-text");
            if (todo.item.IsDone)
            {
                builder.OpenElement(27, "del");
                builder.AddContent(28, todo.item.Title);
                builder.CloseElement();
            }
            else
            {
                builder.AddContent(29, todo.item.Title);
            }
            builder.CloseElement();
            builder.AddMarkupContent(30, "\n\n                    ");

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "small-text");
            // The completion date is shown only for done items. For open items the small-text div
            // is emitted empty.
            if (todo.item.IsDone)
            {
                builder.OpenElement(33, "span");
                builder.AddMarkupContent(34, "마감일: ");
                builder.AddContent(35, todo.item.SuccessDate);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(36, "\n            ");

            builder.OpenElement(37, "button");
            builder.AddAttribute(38, "class", "small-button");
            // The trash button removes the item using the index captured at render time.
            builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveList(todo.item, todo.index)));
            builder.AddAttribute(40, "style", "position: absolute; right: 4px; bottom: 4px;");
            builder.AddMarkupContent(41, "\n                🗑\uFE0F\n            ");
            builder.CloseElement();

            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Sets the page's render mode to interactive server, so its event handlers run on the server.
    /// </summary>
    private sealed class InteractiveServerModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => RenderMode.InteractiveServer;
    }
}
