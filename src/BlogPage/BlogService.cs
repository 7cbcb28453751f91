/*
 * Keeps blog posts in memory in one process-wide BlogService, guarding the list by locking it and
 * numbering posts from a counter. Singleton separately keeps a call counter.
 */
namespace BlazorApp.Components.Pages.BlogPage{
    public class Singleton
    {
        private static Lazy<Singleton> _instance = new(()=>new Singleton());

        public static Singleton Instance { get=>_instance.Value; }

        private Singleton() {
        }
        private int value = 0;

        /// <summary>
        /// The counter rises before the addition, so a first call with 5 returns 6.
        /// </summary>
        public int DoSomething(int value){
            Console.WriteLine("DO SINGLETON");
            this.value++;
            return this.value+value;
        }
        public void checkValue(){
            Console.WriteLine($"CHECK VALUE:{value}");
        }
    }
    public class BlogService{
        private static Lazy<BlogService> _instance = new(()=>new BlogService());
        private List<PostItem> posts = new List<PostItem>();
        private int lastId = 0;

        public static BlogService Instance = _instance.Value;
        private BlogService(){
        }

        public void CreatePost(PostItem post){
            lock(posts){
            // The counter is never lowered, so the first post gets 1 and ids of deleted posts are
            // not reused.
            post.Id = ++lastId;
            posts.Add(post);
            }
        }
        public List<PostItem> ReadPosts(){
            lock(posts){
            foreach(var post in posts)
                Console.WriteLine($"READ {post.Id} : {post.Title} = {post.Content}");
            // The list is copied, but its PostItem objects are the stored ones.
            return posts.ToList();
            }
        }

        public PostItem? ReadPost(int id){
            lock(posts)
            foreach(var post in posts){
                if(post.Id == id){
                    return post;
                }
            }
            return null;
        }
        public void UpdatePost(PostItem post, string title,string content){
            post.Title = title;
            post.Content = content;
        }
        public void DeletePost(int id){
            lock(posts){
            // ReadPost locks posts again, which the same thread may do. An unknown id yields null,
            // and Remove then finds nothing.
            var post = ReadPost(id);
            posts.Remove(post!);
            }
        }
    }
}
