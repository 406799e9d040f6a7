// Stand-in for the Boo.Lang namespace, which PlayCode names in a using directive but does not use.
namespace Boo.Lang {
}
