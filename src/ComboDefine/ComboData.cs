using UnityEngine;
using ObjectDefine;

namespace ComboDefine
{
}
