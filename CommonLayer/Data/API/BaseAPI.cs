namespace jalneLin.Filing.CommonLayer.Data.API.Base
{
    /// <summary>
    /// A search result handed to callers: it carries the model it was built from.
    /// </summary>
    public class BaseAPI<TModel> where TModel : Model.Model
    {
        public TModel Data { get; }

        public BaseAPI(TModel model)
        {
            Data = model;
        }
    }
}
